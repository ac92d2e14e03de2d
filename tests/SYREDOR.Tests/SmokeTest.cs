using Xunit;
namespace SYREDOR.Tests
{
    public class SmokeTest
    {
        [Fact]
        public void Runs() => Assert.True(true);
    }
}
