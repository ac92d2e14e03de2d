using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Unicon.Common.Connection;

namespace SYREDOR.Devices.MemoryEntityClasses
{
    /// <summary>
    /// Обработчики событий MemoryEntity из Action. Для одного и того же действия (и формы) возвращается
    /// один и тот же делегат, поэтому отписка "-= CreateReadArrayHandler(...)" снимает подписку.
    /// С формой действие выполняется в потоке формы.
    /// </summary>
    public static class HandlerHelper
    {
        private static readonly ConditionalWeakTable<object, Dictionary<Tuple<string, Delegate>, Delegate>> Cache =
            new ConditionalWeakTable<object, Dictionary<Tuple<string, Delegate>, Delegate>>();

        public static Handler CreateReadArrayHandler(Action action)
        {
            return (Handler)Get(null, "read", action, () => new Handler(o => action()));
        }

        public static Handler CreateReadArrayHandler(Control control, Action action)
        {
            Thread thread = Thread.CurrentThread;
            return (Handler)Get(control, "read", action, () => new Handler(o => Run(control, action, thread)));
        }

        public static Handler CreateHandler(Control control, Action action)
        {
            Thread thread = Thread.CurrentThread;
            return (Handler)Get(control, "handler", action, () => new Handler(o => Run(control, action, thread)));
        }

        public static Action CreateActionHandler(Control control, Action action)
        {
            Thread thread = Thread.CurrentThread;
            return (Action)Get(control, "action", action, () => new Action(() => Run(control, action, thread)));
        }

        private static Delegate Get(Control control, string kind, Action action, Func<Delegate> create)
        {
            Dictionary<Tuple<string, Delegate>, Delegate> handlers = Cache.GetOrCreateValue(control ?? action.Target ?? typeof(HandlerHelper));
            lock (handlers)
            {
                Tuple<string, Delegate> key = Tuple.Create(kind, (Delegate)action);
                if (!handlers.TryGetValue(key, out Delegate handler))
                {
                    handler = create();
                    handlers.Add(key, handler);
                }
                return handler;
            }
        }

        /// <summary>
        /// The action runs on the thread of the form (thread: the one that made the handler). A form with no
        /// window (not shown yet, or being destroyed) cannot be handed an action from another thread, and
        /// the action is dropped there rather than run on the exchange thread.
        /// </summary>
        private static void Run(Control control, Action action, Thread thread)
        {
            if (control.IsDisposed)
            {
                return;
            }

            if (control.InvokeRequired)
            {
                control.BeginInvoke(action);
            }
            else if (control.IsHandleCreated || Thread.CurrentThread == thread)
            {
                action();
            }
        }
    }
}
