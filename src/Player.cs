/*
 * The player-controlled shape. Update reads the keyboard to move it sideways 4 pixels per frame
 * with wraparound, and spins it. Draw colors it blue, or red while it is hit. LoadContent sets up
 * its sprite from the first sheet cell.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FallingThing
{
    public class Player : Mob
    {
        protected KeyboardState _keyboardState;
        /// <summary>
        /// Set and cleared by Game1 while the player overlaps an enemy; it drives both the
        /// once-per-contact life loss and the red tint.
        /// </summary>
        public bool isHit;
        public Player() 
        {
            // Starts horizontally centered in the 400 pixel window, 200 pixels from the top.
            _position = new Vector2(200, 200);
            _direction = 0;
        }

        public override void Update(GameTime gameTime)
        {
            _keyboardState = Keyboard.GetState();
            if (_keyboardState.IsKeyDown(Keys.Left))
            {
                X -= 4;
            }
            if (_keyboardState.IsKeyDown(Keys.Right))
            {
                X += 4;
            }
            // Wraps around the 400 pixel wide window. The left check waits until the box (half
            // width 4 * Scale) is off screen; with Scale 6 that is X below -24.
            if (X >= 400)
            {
                X = 0;
            }
            if(X < (-4 * Game1.Scale)){
                X = 400;
            }
            // Advances rotation by 5 degrees per update and keeps it below 360.
            if (gameTime.TotalGameTime.Milliseconds % 1 == 0) { _direction += 5; }
            if (_direction >= 360) { _direction -= 360; } 
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if(!isHit){
                _sprite.SetBlack(Color.Blue);
            }
            else{
                _sprite.SetBlack(Color.Red);
            }
            _sprite.Colorize();
            spriteBatch.Draw(_sprite.Texture, _position, _sprite.GetBoundingBox(), _sprite.Tint, MathHelper.ToRadians(_direction), _sprite.Origin, Game1.Scale, SpriteEffects.None, 0);
        }

        public override void LoadContent(ContentManager content)
        {
            _sprite = new Sprite(content.Load<Texture2D>(@"Sprites\sprites"), 0, 0, 1, 1);
            _sprite.Colorizer = content.Load<Effect>("Colorizer");
            _sprite.SetColor(Sprite.DefaultBlack, Sprite.DefaultDark, Sprite.DefaultLight, Sprite.DefaultWhite);
            _sprite.SetBlack(Color.Blue);
        }
    }
}
