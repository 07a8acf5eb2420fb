using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace FallingThing.Tests
{
    public class GameTests
    {
        [Fact]
        public void StartsOnTheMenuWithItsContentLoaded()
        {
            using (var driver = new GameDriver())
            {
                Assert.True(driver.Get<bool>("menu"));
                Assert.Equal(0, driver.Get<int>("time"));
                Assert.NotNull(driver.Get<Effect>("colorizer").Parameters["black"]);
                Assert.NotNull(driver.Get<SpriteFont>("font"));
                Assert.Equal(21, driver.Get<System.Collections.Generic.List<Enemy>>("enemies").Count);
            }
        }
    }
}
