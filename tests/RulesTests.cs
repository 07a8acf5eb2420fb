/*
 * Checks the geometry and colour helpers of Player and Sprite without starting a game.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace FallingThing.Tests
{
    public class RulesTests
    {
        [Fact]
        public void CollisionBoxIsEightPixelsTimesScaleCentredOnThePosition()
        {
            var player = new Player { Position = new Vector2(100, 50) };
            // 8 pixels times a scale of 6 gives 48; centring on (100, 50) takes 24 off each
            // coordinate.
            Assert.Equal(new Rectangle(76, 26, 48, 48), player.GetCollisionBox());
        }

        [Fact]
        public void BoundingBoxTurnsTilesIntoTexels()
        {
            // Each tile argument is multiplied by 8: 2, 1, 1, 2 become 16, 8, 8, 16.
            Assert.Equal(new Rectangle(16, 8, 8, 16), new Sprite(null, 2, 1, 1, 2).GetBoundingBox());
        }

        [Fact]
        public void ColorToFloat3GivesRedGreenBlueFromZeroToOne()
        {
            // Each channel is divided by 255, so 51 gives 0.2, and alpha is dropped.
            Assert.Equal(new[] { 1f, 0.2f, 0f }, Sprite.ColorToFloat3(new Color(255, 51, 0, 7)));
        }
    }
}
