using System.Diagnostics;
using System.Threading;
using SYREDOR.MBServer;

namespace SYREDOR.Tests
{
    public static class StandInLink
    {
        /// <summary>
        /// Removes the queries left in the queue and lets the exchange drain before the link is
        /// closed: a query that fails after the stand-in stops makes the exchange thread reconnect
        /// and show a message box, which Mono's WinForms does not survive off the UI thread.
        /// </summary>
        public static void Close(Modbus mb)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!mb.IsQueryListEmpty && watch.ElapsedMilliseconds < 5000)
            {
                try
                {
                    foreach (var query in mb.GetQueryByExpression(".*"))
                    {
                        mb.RemoveQuery(query.name);
                    }
                }
                catch (System.InvalidOperationException)
                {
                    // The exchange thread changed the queue meanwhile: look again.
                }
                Thread.Sleep(50);
            }
            mb.Dispose();
        }
    }
}
