/*
 * Drives the real game through GameDriver, one fixed frame at a time, and checks its menu,
 * movement, collisions, score, sounds and drawing by reading and setting its private fields. Each
 * test makes its own driver in a using block, so held keys, the game and the audio state are reset
 * before the next test starts. Most tests begin with StartRun, which leaves every block far below
 * the screen, so each test places only the blocks it needs near the player.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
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
                // The constructor has already run one frame, so these are the values left by
                // content loading and the first menu update; 21 counts the falling blocks only,
                // not the background ones.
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
                Enemy background = driver.Background[0];
                block.Position = new Vector2(80, 450);
                background.Position = new Vector2(320, 450);
                // Block and background are placed away from the player, so the player's pixel
                // shows its normal blue.
                driver.Frames(1);
                Assert.Equal(Color.Blue, driver.PixelAt(driver.Player.Position));
                // A random black slot of 30 to 254 per channel: neither the black sheet nor the
                // dark grey background.
                Assert.True(driver.PixelAt(block.Position).R >= 30);
                Assert.True(driver.PixelAt(background.Position).G >= 30);

                // A block on the player makes the hit frame draw the player red.
                block.Position = driver.Player.Position;
                driver.Frames(1);
                Assert.Equal(Color.Red, driver.PixelAt(driver.Player.Position));
            }
        }

        [Fact]
        public void SpaceStartsAFreshRunOnTheFirstPlayFrame()
        {
            using (var driver = new GameDriver())
            {
                // As the menu stands after a game over.
                driver.Set("lives", 0);
                driver.Set("time", 710);
                // Space stays held for both frames; Dispose clears it afterwards.
                driver.Press(Keys.Space);
                driver.Frames(1);
                Assert.False(driver.Get<bool>("menu"));
                // Leaving the menu and resetting the run happen on separate frames: lives and time
                // are only restored on the first play frame.
                driver.Frames(1);
                Assert.Equal(10, driver.Get<int>("lives"));
                Assert.Equal(0, driver.Get<int>("time"));
            }
        }

        [Fact]
        public void LeftAndRightMoveTheSpinningPlayerAndWrapAtTheEdges()
        {
            using (var driver = new GameDriver())
            {
                driver.StartRun();
                Player player = driver.Player;
                float direction = player.Direction;
                driver.Press(Keys.Right);
                driver.Frames(1);
                // One frame to the right moves 4 pixels and turns 5 degrees; the modulo keeps the
                // expected angle below 360.
                Assert.Equal(new Vector2(204, 200), player.Position);
                Assert.Equal((direction + 5) % 360, player.Direction);

                // 396 plus 4 reaches 400, the right edge, and wraps to 0.
                player.X = 396;
                driver.Frames(1);
                Assert.Equal(0, player.X);

                driver.Release(Keys.Right);
                driver.Press(Keys.Left);
                // Going left, -24 is still kept; only the next step, to -28, wraps to 400.
                player.X = -20;
                driver.Frames(1);
                Assert.Equal(-24, player.X);
                driver.Frames(1);
                Assert.Equal(400, player.X);
            }
        }

        [Fact]
        public void BlocksRiseByTheirSpeedAndRespawnBelowTheScreen()
        {
            using (var driver = new GameDriver())
            {
                driver.StartRun();
                List<Enemy> background = driver.Background;
                driver.Frames(1);
                // Every block, falling or background, rose once from 2900 by its own _speed.
                foreach (Enemy e in driver.Enemies.Concat(background))
                    Assert.Equal(2900 - e._speed, e.Position.Y);

                Enemy block = driver.Enemies[0];
                // After this frame's rise the block is at -20, which sends it back below the
                // screen at a Y from 1200 to 2991.
                block.Position = new Vector2(100, -20 + block._speed);
                // Background blocks pass over the player without a hit.
                background[0].Position = driver.Player.Position;
                driver.Frames(1);
                Assert.InRange(block.Position.Y, 1200, 2991);
                Assert.Equal(10, driver.Get<int>("lives"));
                Assert.False(driver.Player.isHit);
            }
        }

        [Fact]
        public void EachContactCostsOneHealthWithTheHitSound()
        {
            using (var driver = new GameDriver())
            {
                driver.StartRun();
                Enemy first = driver.Enemies[0];
                Enemy second = driver.Enemies[1];
                first.Position = driver.Player.Position;
                // Two blocks on the player in one frame still cost a single health.
                second.Position = driver.Player.Position;
                List<SoundEffect> sounds = driver.SoundsOfOneFrame();
                Assert.Equal(9, driver.Get<int>("lives"));
                Assert.True(driver.Player.isHit);
                Assert.Contains(driver.Get<SoundEffect>("hitSound"), sounds);

                // While isHit stays set, a block touching again costs nothing.
                first.Position = driver.Player.Position;
                driver.Frames(1);
                Assert.Equal(9, driver.Get<int>("lives"));

                // isHit clears only once no block touches, and then the next contact costs another
                // health.
                first.Y = 2900;
                second.Y = 2900;
                driver.Frames(1);
                Assert.False(driver.Player.isHit);

                first.Position = driver.Player.Position;
                driver.Frames(1);
                Assert.Equal(8, driver.Get<int>("lives"));
            }
        }

        [Fact]
        public void ScoreCountsHundredthsOfASecondWhilePlaying()
        {
            using (var driver = new GameDriver())
            {
                // Frames on the menu leave the score at 0.
                driver.Frames(3);
                Assert.Equal(0, driver.Get<int>("time"));
                driver.StartRun();
                // Thirty frames of 1/60 s, each adding 16 ms / 10.
                driver.Frames(30);
                Assert.Equal(30, driver.Get<int>("time"));
            }
        }

        [Fact]
        public void LosingTheLastHealthReturnsToTheMenuWithTheScore()
        {
            using (var driver = new GameDriver())
            {
                driver.StartRun();
                driver.Set("lives", 1);
                driver.Set("time", 710);
                // With one health left, this contact ends the run in the same frame.
                driver.Enemies[0].Position = driver.Player.Position;
                List<SoundEffect> sounds = driver.SoundsOfOneFrame();
                Assert.True(driver.Get<bool>("menu"));
                // The hit sound starts 20 times within that one frame.
                Assert.Equal(20, sounds.Count(s => s == driver.Get<SoundEffect>("hitSound")));
                driver.Frames(1);
                // After one more frame on the menu the score reads 711, one hundredth above the
                // value set before the fatal frame.
                Assert.Equal(711, driver.Get<int>("time"));
            }
        }

        [Fact]
        public void BlocksPlayTheirSoundOnReachingRow203()
        {
            using (var driver = new GameDriver())
            {
                driver.StartRun();
                Enemy block = driver.Enemies[0];
                Enemy cough = driver.Enemies[20];
                // Both blocks sit on row 203 at the far sides, clear of the player's box, so only
                // their own sounds are checked.
                block.Position = new Vector2(20, 203);
                cough.Position = new Vector2(380, 203);
                List<SoundEffect> sounds = driver.SoundsOfOneFrame();
                Assert.Contains(block._sound, sounds);
                Assert.Contains(cough._sound, sounds);
                // ContentManager caches loads by asset name, so Assert.Same shows the last block
                // holds that very cough sound.
                Assert.Same(driver.Game.Content.Load<SoundEffect>(@"Sounds\cough"), cough._sound);
            }
        }
    }
}
