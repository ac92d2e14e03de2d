using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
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
            return (Handler)Get(control, "read", action, () => new Handler(o => Run(control, action)));
        }

        public static Handler CreateHandler(Control control, Action action)
        {
            return (Handler)Get(control, "handler", action, () => new Handler(o => Run(control, action)));
        }

        public static Action CreateActionHandler(Control control, Action action)
        {
            return (Action)Get(control, "action", action, () => new Action(() => Run(control, action)));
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

        private static void Run(Control control, Action action)
        {
            if (control.IsDisposed)
            {
                return;
            }

            if (control.InvokeRequired)
            {
                control.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
