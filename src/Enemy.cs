/*
 * Enemies that rise from below the window and respawn below it after passing the top, spinning as
 * they go. The constructor randomizes start position and speed. LoadContent must run before Update
 * or Draw, because it creates the sprite and picks the sound. Update then moves the enemy up by
 * its speed each frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FallingThing
{
    public class Enemy : Mob
    {
        public SoundEffect _sound;
        public bool _cough;
        public float _speed = 1;
        /// <summary>
        /// Shared by every enemy, so all positions, speeds, sheet cells, sounds and draw colors
        /// come from one sequence seeded from the clock's millisecond.
        /// </summary>
        public static Random rand = new Random(DateTime.Now.Millisecond);
        public Enemy(bool cough, bool background)
        {
            // X spans 0 to 391 and Y spans 700 to 2991, so each enemy starts below the 600 pixel
            // high window.
            _position.X = rand.Next(0,392);
            _position.Y = rand.Next(700,2992);
            if(!background){
                // Foreground speeds are whole numbers from 3 to 11 pixels per update; background
                // speeds fall in [1, 4).
                _speed = rand.Next(3, 12);
            }
            else {
                _speed = (float)(rand.NextDouble() * 3d + 1);
            }
            _cough = cough;
        }

        public override void Update(GameTime gameTime)
        {
            if (_position.Y == 203)
            {
                _sound.Play();
            }
            if (gameTime.TotalGameTime.Milliseconds % 1 == 0) { _direction += 5; }
            if (_direction >= 360) { _direction -= 360; } 
            _position.Y -= _speed;
            if (_position.Y <= -20)
            {
                // Respawns 1200 to 2991 pixels down, further below than the first spawn range.
                _position.Y = rand.Next(1200, 2992);
            }
        }

        public void Draw(SpriteBatch spriteBatch, float scale)
        {
            _sprite.SetBlack(new Color(rand.Next(30, 255), rand.Next(30, 255), rand.Next(30, 255)));
            _sprite.Colorize();
            spriteBatch.Draw(_sprite.Texture, _position, _sprite.GetBoundingBox(), _sprite.Tint, MathHelper.ToRadians(_direction), _sprite.Origin, scale, SpriteEffects.None, 0);
        }

        public override void LoadContent(ContentManager content)
        {
            // Picks one of sheet cells 1 to 4 in the first row; the player uses cell 0.
            _sprite = new Sprite(content.Load<Texture2D>(@"Sprites\sprites"), rand.Next(1, 5), 0, 1, 1);
            _sprite.Colorizer = content.Load<Effect>("Colorizer");
            _sprite.SetColor(Sprite.DefaultBlack, Sprite.DefaultDark, Sprite.DefaultLight, Sprite.DefaultWhite);
            _sprite.SetBlack(Color.Green);
            if (_cough)
            {
                _sound = content.Load<SoundEffect>(@"Sounds\cough");
            }
            else
            {
                int num = rand.Next(0, 2);
                if(num == 1){
                    _sound = content.Load<SoundEffect>(@"Sounds\whee1");
                }
                else{
                    _sound = content.Load<SoundEffect>(@"Sounds\whee2");
                }
            }
        }
    }
}
