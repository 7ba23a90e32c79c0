// Stand-in for the host's common library: connection modification notices, keyboard contexts, window messages in managed code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace torneTec.Common
{
    public enum ConnectionModificationType
    {
        ConnectionModificationAdd,
        ConnectionModificationDelete,
        UeCreation,
        ClientComponentCreation
    }

    /// <summary>Told before and after a batch of connection changes, so it can treat them as one.</summary>
    public interface IConnectionModificationNotifier
    {
        void StartConnectionModification(ConnectionModificationType connectionModificationType);
        void EndConnectionModification(ConnectionModificationType connectionModificationType);
    }
}

namespace torneTec.Common.Keyboard
{
    /// <summary>A named set of key bindings; a key not bound here is looked up in the parent.</summary>
    public interface IKeyboardContext
    {
        string Name { get; }
        IKeyboardContext Parent { get; }
        void SetParent(IKeyboardContext parent);
    }

    /// <summary>An object that offers a keyboard context to the objects inside it.</summary>
    public interface IProvideLocalKeyboardContext
    {
        IKeyboardContext Context { get; }
    }

    public class KeyboardContextImpl : IKeyboardContext
    {
        private IKeyboardContext parent;

        public KeyboardContextImpl(string name, IKeyboardContext parent)
        {
            Name = name;
            SetParent(parent);
        }

        public string Name { get; private set; }

        public IKeyboardContext Parent
        {
            get { return parent; }
        }

        /// <summary>A parent whose chain leads back to this context is refused, so chains never loop.</summary>
        public void SetParent(IKeyboardContext parent)
        {
            for (IKeyboardContext c = parent; c != null; c = c.Parent)
            {
                if (c == this)
                {
                    return;
                }
            }
            this.parent = parent;
        }

        public static IKeyboardContext GetTopMostParent(IKeyboardContext context)
        {
            while (context != null && context.Parent != null)
            {
                context = context.Parent;
            }
            return context;
        }

        public override string ToString()
        {
            return parent == null ? Name : parent + "/" + Name;
        }
    }
}

namespace torneTec.Common.Interop.Win32Native
{
    /// <summary>
    /// The user32 calls the instruments make, done in managed code on the Windows Forms controls
    /// that own the handles.
    /// </summary>
    public static class User32
    {
        public struct POINT
        {
            public int X;
            public int Y;
        }

        public struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public POINT pt;
        }

        private static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        public static bool IsChild(IntPtr hWndParent, IntPtr hWnd)
        {
            Control parent = Control.FromHandle(hWndParent);
            Control child = Control.FromChildHandle(hWnd);
            for (Control c = child == null ? null : child.Parent; c != null && parent != null; c = c.Parent)
            {
                if (c == parent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Delivers the message to the window procedure of the control that owns the handle.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromChildHandle(hWnd);
            if (control == null || control.IsDisposed)
            {
                return IntPtr.Zero;
            }
            object[] args = { Message.Create(hWnd, msg, wParam, lParam) };
            wndProc.Invoke(control, args);
            return ((Message)args[0]).Result;
        }

        /// <summary>Key messages are delivered as they are, so there is nothing to translate.</summary>
        public static bool TranslateMessage(ref MSG msg)
        {
            return false;
        }

        public static IntPtr DispatchMessage(ref MSG msg)
        {
            return SendMessage(msg.hwnd, (int)msg.message, msg.wParam, msg.lParam);
        }
    }
}

namespace torneTec.Common.Interop
{
    /// <summary>The icon of an instrument type in the catalogue.</summary>
    public interface IInstrumentIcon
    {
        System.Drawing.Icon Icon { get; }
    }
}
