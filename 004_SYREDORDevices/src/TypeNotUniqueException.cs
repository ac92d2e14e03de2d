/*
 * Reports a type-name conflict found while scanning a DLL, with that DLL's path.
 */
using System;

namespace SYREDOR.Devices
{
    public class TypeNotUniqueException : ApplicationException
    {
        public string DllName { get; }

        public TypeNotUniqueException(string msg, string dllName)
            : base(msg)
        {
            this.DllName = dllName;
        }
    }
}
