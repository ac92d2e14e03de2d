using SYREDOR.Devices.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.Tests.Structures
{
    internal static class Words
    {
        /// <summary>A structure filled from device words, as a read fills it.</summary>
        public static T Decode<T>(params ushort[] words) where T : StructBase, new()
        {
            T result = new T();
            result.InitStruct(Common.TOBYTES(words, false));
            return result;
        }
    }
}
