/*
 * Checks two StructBase rules. Properties is keyed and ordered by BindingProperty index, while
 * GetValues follows Layout order and writes ignored reserve words as zeros. The layout size comes
 * from the runtime type, so a field a derived class redeclares stands in place of the base one
 * instead of being added to it.
 */
using System.Linq;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Xunit;

namespace SYREDOR.Tests.Devices
{
    public class BindingStruct : StructBase
    {
        [Layout(0)] private ushort _b;
        [Layout(1, Count = 4, Ignore = true)] private ushort[] _reserve;
        [Layout(2)] private ushort _a;

        [BindingProperty(1)]
        public ushort B { get => this._b; set => this._b = value; }

        [BindingProperty(0)]
        public ushort A { get => this._a; set => this._a = value; }
    }

    public class BaseLayoutStruct : StructBase
    {
        [Layout(0, Count = 2)] private ushort[] _base;
    }

    /// <summary>Lays its own fields over those of the base class, as DiscretDataBaseStruct304 does.</summary>
    public class RedeclaredLayoutStruct : BaseLayoutStruct
    {
        [Layout(0, Count = 3)] private ushort[] _base;
        [Layout(1)] private ushort _alarm;
    }

    public class StructBaseTests
    {
        [Fact]
        public void PropertiesFollowBindingOrderNotDeclarationOrder()
        {
            BindingStruct value = new BindingStruct { A = 7, B = 9 };
            Assert.Equal(new[] { 0, 1 }, value.Properties.Keys.ToArray());
            Assert.Equal(new[] { "A", "B" }, value.Properties.Values.Select(p => p.Name).ToArray());
            // In Layout order: B = 9, four reserve zeros, then A = 7.
            Assert.Equal(new ushort[] { 9, 0, 0, 0, 0, 7 }, value.GetValues());
        }

        [Fact]
        public void LayoutComesFromTheRuntimeType()
        {
            // Three words of the redeclared array plus one alarm word make 4; the base class's
            // two-word field is not added, which would give 6.
            Assert.Equal(4, new RedeclaredLayoutStruct().GetStructInfo(64).FullSize);
        }
    }
}
