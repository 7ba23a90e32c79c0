// Stand-in for the host's message handler: message definitions, submitting them and showing them to the user.
using System;
using System.Windows.Forms;

namespace torneTec.Common.MessageHandler
{
    public enum Severity
    {
        Info,
        Warning,
        Error
    }

    public enum DialogFormat
    {
        MBoxOk,
        MBoxCancel,
        MBoxOkCancel,
        MBoxYesNo
    }

    /// <summary>A message definition: module, numbers, code, severity and how its dialog looks.</summary>
    public class BaseMessage
    {
        public BaseMessage(Severity severity)
        {
            Severity = severity;
            Parameters = new object[0];
        }

        public string ModuleName { get; set; }
        public int MainModuleNumber { get; set; }
        public int SubModuleNumber { get; set; }
        public int MessageCode { get; set; }
        public Severity Severity { get; set; }
        public DialogFormat DialogFormat { get; set; }
        public object[] Parameters { get; set; }
    }
}

namespace torneTec.Common.MessageHandler.DotNetAdapter
{
    using torneTec.Common.MessageHandler;

    /// <summary>One submitted message of a module: the message and what it was submitted for.</summary>
    public class SubmittedMessage : BaseMessage
    {
        public SubmittedMessage(Severity severity)
            : base(severity)
        {
        }

        public object Parent { get; set; }

        public string Text
        {
            get
            {
                string text = string.Format("{0} ({1}-{2}-{3}) {4}", ModuleName, MainModuleNumber, SubModuleNumber, MessageCode, Severity);
                return Parameters == null || Parameters.Length == 0 ? text : text + ": " + string.Join(", ", Parameters);
            }
        }
    }

    public interface IMessageHandler
    {
        void InitializeMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName);
        SubmittedMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, object[] parameters, object parent);
    }

    public interface IMessageGUIHandler
    {
        DialogResult DisplayMessages(SubmittedMessage message, IWin32Window owner, string caption);
    }

    /// <summary>
    /// Submits the messages of one module; DisplayMessages shows a message box (Display can be
    /// replaced by the host, e.g. to log instead of blocking).
    /// </summary>
    public class MessageHandlerBase : IMessageHandler, IMessageGUIHandler
    {
        private int mainModuleNumber;
        private int subModuleNumber;
        private string moduleName;

        public static Func<SubmittedMessage, IWin32Window, string, DialogResult> Display = ShowMessageBox;

        public void InitializeMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            this.mainModuleNumber = mainModuleNumber;
            this.subModuleNumber = subModuleNumber;
            this.moduleName = moduleName;
        }

        public SubmittedMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, object[] parameters, object parent)
        {
            SubmittedMessage message = new SubmittedMessage(severity)
            {
                ModuleName = moduleName,
                MainModuleNumber = mainModuleNumber,
                SubModuleNumber = subModuleNumber,
                MessageCode = messageCode,
                DialogFormat = dialogFormat,
                Parameters = parameters,
                Parent = parent
            };
            return message;
        }

        public DialogResult DisplayMessages(SubmittedMessage message, IWin32Window owner, string caption)
        {
            return Display(message, owner, caption ?? message.ModuleName);
        }

        private static DialogResult ShowMessageBox(SubmittedMessage message, IWin32Window owner, string caption)
        {
            MessageBoxButtons buttons;
            switch (message.DialogFormat)
            {
                case DialogFormat.MBoxOkCancel:
                case DialogFormat.MBoxCancel:
                    buttons = MessageBoxButtons.OKCancel;
                    break;
                case DialogFormat.MBoxYesNo:
                    buttons = MessageBoxButtons.YesNo;
                    break;
                default:
                    buttons = MessageBoxButtons.OK;
                    break;
            }
            MessageBoxIcon icon = message.Severity == Severity.Error ? MessageBoxIcon.Error
                : message.Severity == Severity.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            return MessageBox.Show(owner, message.Text, caption, buttons, icon);
        }
    }
}
