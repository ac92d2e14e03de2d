/*
 * Adds an awaitable result to Query: SetResult completes ResultAwaiter once, and any later calls
 * are ignored.
 */
using System.Threading.Tasks;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.MBServer.Queries
{
    public class QueryAsync : Query
    {
        public TaskCompletionSource<bool> ResultAwaiter { get; private set; } = new TaskCompletionSource<bool>();

        public void SetResult(bool result)
        {
            this.ResultAwaiter.TrySetResult(result);
        }
    }
}
