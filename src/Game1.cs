/*
 * Runs the game loop: a menu that waits for Space, and a play state where the player dodges
 * enemies rising through a 400 by 600 window. LoadContent builds the player, 21 collidable enemies
 * (one with the cough sound) and 20 smaller background enemies. In play, each Update advances the
 * score, moves the player and enemies, and takes one life on the first frame of a collision.
 * Losing the last life returns to the menu, which shows the final score. Draw renders background
 * enemies, foreground enemies and the player in separate colorizer batches, then the health and
 * score text.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FallingThing
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// When true, Draw outlines every collision box with lines made from the one-pixel blank
        /// texture.
        /// </summary>
        bool debug = false;
        Effect colorizer;
        Player player;
        /// <summary>
        /// Selects between the menu and play states in both Update and Draw.
        /// </summary>
        bool menu = true;

        Color backgroundCol = new Color(20,20,20);
        Texture2D blank;
        SoundEffect hitSound;
        SpriteFont font;
        /// <summary>
        /// Static so that Mob.GetCollisionBox can size every box from it; it also sets the draw
        /// scale of foreground enemies and the player.
        /// </summary>
        public static float Scale = 6;

        List<Enemy> enemies = new List<Enemy>();
        List<Enemy> backgroundEnemies = new List<Enemy>();

        /// <summary>
        /// Score; it is advanced only in play and left as is on the menu, so the menu can show it
        /// as the last score.
        /// </summary>
        int time;

        int lives = 10;
        /// <summary>
        /// Set when Space leaves the menu, so the first play frame resets score and lives instead
        /// of adding time.
        /// </summary>
        bool juststarted;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferHeight = 600;
            graphics.PreferredBackBufferWidth = 400;
            Window.Title = "Falling Thing";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            colorizer = Content.Load<Effect>("Colorizer");
            player = new Player();
            player.LoadContent(Content);
            // Twenty ordinary enemies plus the cough enemy below make 21 entries, all tested
            // against the player.
            for(int i = 0; i < 20; i++){
                Enemy e = new Enemy(false, false);
                e.LoadContent(Content);
                enemies.Add(e);
            }
            Enemy cough = new Enemy(true, false);
            cough.LoadContent(Content);
            enemies.Add(cough);

            // Background enemies get slower speeds and are only updated and drawn, never tested
            // for collisions.
            for(int i = 0; i < 20; i++)
            {
                Enemy e = new Enemy(false, true);
                e.LoadContent(Content);
                backgroundEnemies.Add(e);
            }

            // One white pixel that DrawLine stretches into lines for the debug outlines.
            blank = new Texture2D(GraphicsDevice, 1, 1);
            blank.SetData(new[] { Color.White });

            hitSound = Content.Load<SoundEffect>(@"Sounds\hit");

            font = Content.Load<SpriteFont>("FallingFont");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            if (menu == true)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Space))
                {
                    menu = false;
                    juststarted = true;
                }
            }
            else
            {
                // The reset frame adds no time, so every run starts from a score of 0 and 10
                // lives.
                if (juststarted)
                {
                    time = 0;
                    lives = 10;
                    juststarted = false;
                }
                else
                {
                    // Whole milliseconds are divided by ten with integer division, so a 16.67 ms
                    // frame gives 16 / 10 = 1 point, and frames shorter than 10 ms add nothing.
                    time += ((int)gameTime.ElapsedGameTime.TotalMilliseconds) / 10;
                }
                   
                // The player has already moved, but each enemy is tested at its position from
                // before its own Update this frame.
                bool collided = false;
                player.Update(gameTime);
                foreach (Enemy e in enemies)
                {
                    if (player.GetCollisionBox().Intersects(e.GetCollisionBox()))
                    {
                        collided = true;
                    }
                    e.Update(gameTime);
                }
                // isHit latches while any overlap lasts, so touching enemies costs one life per
                // contact rather than one per frame; it clears on the first frame with no overlap.
                if (collided && !player.isHit)
                {
                    player.isHit = true;
                    lives--;
                    // With 10 lives, the tenth separate contact ends the run and stacks twenty
                    // full-volume plays of the hit sound; other hits play it once at 0.75 volume.
                    if (lives == 0)
                    {
                        menu = true;
                        for (int i = 0; i < 20; i++)
                        {
                            hitSound.Play(1.0f, 0.0f, 0.0f);
                        }
                    }
                    else
                    {
                        hitSound.Play(0.75f, 0.0f, 0.0f);
                    }
                }
                else if (!collided)
                {
                    player.isHit = false;
                }

                foreach (Enemy e in backgroundEnemies)
                {
                    e.Update(gameTime);
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(backgroundCol);

            if (menu)
            {
                // The menu batch passes no effect, so its text is drawn without the colorizer.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone);
                spriteBatch.DrawString(font, "Falling Thing", new Vector2(80, 60), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "by", new Vector2(175, 105), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Alex Morgan", new Vector2(60, 150), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);

                spriteBatch.DrawString(font, "Controls:", new Vector2(110, 260), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Left/Right: Move", new Vector2(30, 305), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Space to Start", new Vector2(50, 350), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);

                spriteBatch.DrawString(font, "Last Score: ", new Vector2(80, 450), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, time.ToString(), new Vector2(180, 490), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                spriteBatch.End();
            }
            else
            {
                // Background enemies go in their own batch at scale 1.5, ended before the
                // foreground batch begins, so later batches draw over them.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, colorizer);
                foreach (Enemy e in backgroundEnemies)
                {
                    e.Draw(spriteBatch, 1.5f);
                    if (debug)
                    {
                        // Each outline is four lines around the box, drawn in the same batch and
                        // effect as the sprites.
                        Rectangle bounds = e.GetCollisionBox();
                        DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Left, bounds.Top), new Vector2(bounds.Right, bounds.Top));
                        DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Right, bounds.Top), new Vector2(bounds.Right, bounds.Bottom));
                        DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Right, bounds.Bottom), new Vector2(bounds.Left, bounds.Bottom));
                        DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Left, bounds.Top), new Vector2(bounds.Left, bounds.Bottom));
                    }
                }
                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, colorizer);
                foreach (Enemy e in enemies)
                {
                    e.Draw(spriteBatch, Scale);
                    if (debug)
                    {
                        Rectangle bounds = e.GetCollisionBox();
                        DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Left, bounds.Top), new Vector2(bounds.Right, bounds.Top));
                        DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Right, bounds.Top), new Vector2(bounds.Right, bounds.Bottom));
                        DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Right, bounds.Bottom), new Vector2(bounds.Left, bounds.Bottom));
                        DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Left, bounds.Top), new Vector2(bounds.Left, bounds.Bottom));
                    }
                }
                spriteBatch.End();

                // The player batch comes after both enemy batches, so the player is drawn over
                // them.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, colorizer);
                player.Draw(spriteBatch);
                if (debug)
                {
                    Rectangle bounds = player.GetCollisionBox();
                    DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Left, bounds.Top), new Vector2(bounds.Right, bounds.Top));
                    DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Right, bounds.Top), new Vector2(bounds.Right, bounds.Bottom));
                    DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Right, bounds.Bottom), new Vector2(bounds.Left, bounds.Bottom));
                    DrawLine(spriteBatch, blank, 1, Color.White, new Vector2(bounds.Left, bounds.Top), new Vector2(bounds.Left, bounds.Bottom));
                }
                spriteBatch.End();
                // The HUD batch passes no effect, unlike the three sprite batches before it.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone);
                spriteBatch.DrawString(font, "Health: " + lives.ToString(), new Vector2(20 ,20), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Score: " + time.ToString(), new Vector2(20, 40), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws a line by stretching the one-pixel texture to length by width and rotating it
        /// about point1 by the segment's angle. For (0,0) to (0,10), Atan2(10, 0) gives 90 degrees
        /// and length 10, so the pixel becomes a 10 by 1 strip turned to point down.
        /// </summary>
        private void DrawLine(SpriteBatch batch, Texture2D blank, float width, Color color, Vector2 point1, Vector2 point2)
        {
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);
            float length = Vector2.Distance(point1, point2);

            batch.Draw(blank, point1, null, color, angle, Vector2.Zero, new Vector2(length, width), SpriteEffects.None, 0);
        }

    }
}
