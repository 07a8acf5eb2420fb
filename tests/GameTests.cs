using System.Collections.Generic;
using Microsoft.Xna.Framework;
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
                Assert.Equal(21, driver.Enemies.Count);
            }
        }

        [Fact]
        public void SpriteLayersAreDrawnThroughTheColorizer()
        {
            using (var driver = new GameDriver())
            {
                driver.StartRun();
                Enemy block = driver.Enemies[0];
                Enemy background = driver.Get<List<Enemy>>("backgroundEnemies")[0];
                block.Position = new Vector2(80, 450);
                background.Position = new Vector2(320, 450);
                driver.Frames(1);
                Assert.Equal(Color.Blue, driver.PixelAt(driver.Player.Position));
                // A random black slot of 30 to 254 per channel: neither the black sheet nor the
                // dark grey background.
                Assert.True(driver.PixelAt(block.Position).R >= 30);
                Assert.True(driver.PixelAt(background.Position).G >= 30);

                block.Position = driver.Player.Position;
                driver.Frames(1);
                Assert.Equal(Color.Red, driver.PixelAt(driver.Player.Position));
            }
        }
    }
}
