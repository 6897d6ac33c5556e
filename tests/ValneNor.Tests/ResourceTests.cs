/*
 * Shows RSIDisplay to check that its icon loads, then reflects over the static non-public
 * properties of ValneNor.Resource1 and reads every Bitmap one, so any image that cannot load fails
 * the test; the image count must also match exactly.
 */
using System.Drawing;
using System.Reflection;
using Xunit;

namespace ValneNor.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void The_RSI_window_opens_with_its_icon_and_every_image_loads()
        {
            using (RSIDisplay display = new RSIDisplay())
            {
                display.Show();
                Assert.NotNull(display.Icon);
                display.Close();
            }

            System.Type resources = typeof(RSIDisplay).Assembly.GetType("ValneNor.Resource1");
            int images = 0;
            foreach (PropertyInfo property in resources.GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
            {
                // Only Bitmap-typed properties are counted; other resource types are skipped.
                if (property.PropertyType != typeof(Bitmap))
                    continue;
                Assert.NotNull(property.GetValue(null));
                images++;
            }
            Assert.Equal(27, images);
        }
    }
}
