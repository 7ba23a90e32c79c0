// Stand-in for the host's automation support: runs automation calls on the thread that created the invoker.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Remembers the thread (and its synchronization context) it was created on; Call runs a
    /// delegate there and hands the result or the exception back to the calling thread.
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
        private readonly SynchronizationContext ownerContext;

        public STAInvoker()
        {
            ownerThread = Thread.CurrentThread;
            ownerContext = SynchronizationContext.Current;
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
            if (ownerContext == null)
            {
                throw new InvalidOperationException("The thread that created the invoker has no message loop to run the call on.");
            }
            ExceptionDispatchInfo failure = null;
            ownerContext.Send(state =>
            {
                try
                {
                    if (Thread.CurrentThread != ownerThread)
                    {
                        throw new InvalidOperationException("The synchronization context of the invoker's thread does not run calls on that thread.");
                    }
                    action();
                }
                catch (Exception e)
                {
                    failure = ExceptionDispatchInfo.Capture(e);
                }
            }, null);
            if (failure != null)
            {
                failure.Throw();
            }
        }
    }
}
