/*
 * Base type holding a position, rotation and sprite shared by Player and Enemy, with empty Update,
 * Draw and LoadContent hooks that they override. Its collision box is a square sized by
 * Game1.Scale, not by the sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FallingThing
{
    public class Mob
    {
        protected Vector2 _position;
        protected Vector2 _lastPosition;
        public Vector2 Position
        {
            get { return _position; }
            // Each setter here and in X and Y copies the old position into _lastPosition before
            // writing.
            set
            {
                _lastPosition = _position;
                _position = value;
            }
        }

        public int X
        {
            // Truncates toward zero, so 10.9 reads as 10 and -0.5 reads as 0.
            get { return (int)_position.X; }
            set
            {
                _lastPosition = _position;
                _position.X = value;
            }
        }

        public int Y
        {
            get { return (int)_position.Y; }
            set
            {
                _lastPosition = _position;
                _position.Y = value;
            }
        }

        protected Sprite _sprite;
        public Sprite Sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        protected float _direction;
        protected bool _flipped;
        public float Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        public virtual void LoadContent(ContentManager content)
        {
        }

        /// <summary>
        /// A square of side 8 * Scale centered on the truncated position; with Scale 6 and position
        /// (200, 200), it is 48 by 48 starting at (176, 176).
        /// </summary>
        public Rectangle GetCollisionBox()
        {
            return new Rectangle(
                (int)(X - 4 * Game1.Scale),
                (int)(Y - 4 * Game1.Scale),
                (int)(8 * Game1.Scale),
                (int)(8 * Game1.Scale));
        }

    }
}
