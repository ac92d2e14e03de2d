// Stand-in for the outside library Unicon.Common (no registry serves it): the error of a serial port that
// cannot be had.
using System;

namespace Unicon.Common.Connection.Exceptions
{
    public class InvalidPortException : Exception
    {
        public InvalidPortException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }
}
