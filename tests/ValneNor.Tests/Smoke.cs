using Xunit;
[assembly: CollectionBehavior(DisableTestParallelization = true)]
namespace ValneNor.Tests
{
    public class Smoke
    {
        [Fact]
        public void ResourcesLoad()
        {
            var d = new RSIDisplay();
            Assert.NotNull(d.Icon);
            Assert.NotNull(new RingLite().BackgroundImage);
        }
    }
}
