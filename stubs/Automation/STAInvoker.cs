// Stand-in for the host's automation support: runs automation calls on the thread that created the invoker.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Remembers the thread it was created on; Call runs a delegate there, through a hidden window
    /// of that thread's message loop, and hands the result or the exception back to the calling
    /// thread. (A window of its own: Mono's WindowsFormsSynchronizationContext sends every call to
    /// the process's first UI thread.)
    /// </summary>
    public class STAInvoker
    {
        public delegate TResult STACallWrapper<TResult>();
        public delegate TResult STACallWrapper<TResult, T1>(T1 arg1);
        public delegate TResult STACallWrapper<TResult, T1, T2>(T1 arg1, T2 arg2);
        public delegate TResult STACallWrapper<TResult, T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
        public delegate void STACallWrapperVoid();
        public delegate void STACallWrapperVoid<T1>(T1 arg1);

        private readonly Thread ownerThread;
        private readonly Control ownerWindow;

        [ThreadStatic]
        private static Control threadWindow;

        public STAInvoker()
        {
            ownerThread = Thread.CurrentThread;
            if (threadWindow == null)
            {
                threadWindow = new Control();
                threadWindow.CreateControl();
                GC.KeepAlive(threadWindow.Handle);
            }
            ownerWindow = threadWindow;
        }

        /// <summary>
        /// True when the caller is not on the thread that created this invoker.
        /// </summary>
        public bool InvokeRequired
        {
            get { return Thread.CurrentThread != ownerThread; }
        }

        public TResult Call<TResult>(STACallWrapper<TResult> call)
        {
            TResult result = default(TResult);
            Run(() => result = call());
            return result;
        }

        public TResult Call<TResult, T1>(STACallWrapper<TResult, T1> call, T1 arg1)
        {
            TResult result = default(TResult);
            Run(() => result = call(arg1));
            return result;
        }

        public TResult Call<TResult, T1, T2>(STACallWrapper<TResult, T1, T2> call, T1 arg1, T2 arg2)
        {
            TResult result = default(TResult);
            Run(() => result = call(arg1, arg2));
            return result;
        }

        public TResult Call<TResult, T1, T2, T3>(STACallWrapper<TResult, T1, T2, T3> call, T1 arg1, T2 arg2, T3 arg3)
        {
            TResult result = default(TResult);
            Run(() => result = call(arg1, arg2, arg3));
            return result;
        }

        public void Call(STACallWrapperVoid call)
        {
            Run(() => call());
        }

        public void Call<T1>(STACallWrapperVoid<T1> call, T1 arg1)
        {
            Run(() => call(arg1));
        }

        private void Run(Action action)
        {
            if (!InvokeRequired)
            {
                action();
                return;
            }
            ExceptionDispatchInfo failure = null;
            ownerWindow.Invoke(new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    failure = ExceptionDispatchInfo.Capture(e);
                }
            }));
            if (failure != null)
            {
                failure.Throw();
            }
        }
    }
}
