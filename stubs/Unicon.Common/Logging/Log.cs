// Stand-in for the outside library Unicon.Common (no registry serves it): the library's own messages go to
// System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Unicon.Common.Logging
{
    public static class Log
    {
        public static void Write(string message)
        {
            Trace.WriteLine($"[{DateTime.Now:HH:mm:ss.fff}] Unicon: {message}");
        }
    }
}
