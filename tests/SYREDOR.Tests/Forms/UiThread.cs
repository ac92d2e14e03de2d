using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace SYREDOR.Tests.Forms
{
    /// <summary>
    /// Runs WinForms test code on one long-lived STA thread: Mono's WinForms is not reliable when
    /// forms and modal dialogs are made on the changing threads that xunit runs tests on.
    /// </summary>
    public static class UiThread
    {
        private static readonly BlockingCollection<Action> Actions = new BlockingCollection<Action>();

        static UiThread()
        {
            var thread = new Thread(() =>
            {
                foreach (Action action in Actions.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true, Name = "UiThread" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs action on the UI thread and rethrows what it threw; fails after 60 s.
        /// </summary>
        public static void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Actions.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                if (!done.Wait(TimeSpan.FromSeconds(60)))
                {
                    throw new TimeoutException("The UI thread did not finish in 60 s.");
                }
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }
    }
}
