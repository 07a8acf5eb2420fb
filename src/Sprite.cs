/*
 * Describes one 8 by 8 pixel cell of a sprite sheet and drives a palette-swap effect through four
 * color parameters named black, dark, light and white. The Colorizer effect must be assigned
 * before any Set call or Colorize, since they all go through it. Callers set the palette, then
 * call Colorize to apply the first pass, then draw with Texture, GetBoundingBox, Tint and Origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FallingThing
{
    public class Sprite
    {
        protected Texture2D _texture;
        public Texture2D Texture
        {
            get { return _texture; }
        }
        protected Effect _colorizer;
        protected Color _tint;
        /// <summary>
        /// Offsets and sizes count in 8 pixel cells, not pixels.
        /// </summary>
        protected int _offsetX;
        public int OffsetX
        {
            get { return _offsetX; }
            set { _offsetX = value; }
        }
        protected int _offsetY;
        public int OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }
        protected int _width;
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
        protected int _height;
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        public Color Tint
        {
            get { return _tint; }
            set { _tint = value; }
        }
        public Effect Colorizer
        {
            get { return _colorizer; }
            set { _colorizer = value; }
        }
        public Vector2 Origin
        {
            get 
            { 
                // Half the cell area in pixels (width * 8 / 2), so rotation and placement happen
                // about the center; a 1 by 1 sprite gives (4, 4).
                return new Vector2(_width * 4, _height * 4);
            }
        }

        public static Color DefaultBlack = new Color(49, 48, 33); //"black": 0
        public static Color DefaultDark = new Color(132, 120, 104); //"dark": 1
        public static Color DefaultLight = new Color(165, 150, 90); //"light": 2
        public static Color DefaultWhite = new Color(214, 203, 162); //"white": 3


        public Sprite(Texture2D texture,  int offsetX, int offsetY, int width, int height)
        {
            _texture = texture;
            _offsetX = offsetX;
            _offsetY = offsetY;
            _width = width;
            _height = height;
            // A white tint leaves the texture's colors unchanged in SpriteBatch.
            _tint = Color.White;
        }

        /// <summary>
        /// Scales each channel from 0-255 to 0-1 and drops alpha; DefaultDark (132, 120, 104)
        /// becomes about (0.518, 0.471, 0.408).
        /// </summary>
        public static float[] ColorToFloat3(Color Col)
        {
            float[] returnCol = new float[3];
            returnCol[0] = ((float)Col.R) / 255;
            returnCol[1] = ((float)Col.G) / 255;
            returnCol[2] = ((float)Col.B) / 255;
            return returnCol;
        }
        public void Colorize()
        {
            _colorizer.CurrentTechnique.Passes[0].Apply();
        }
        public Rectangle GetBoundingBox()
        {
            // Source rectangle in pixels: offsetX 3 with size 1 by 1 gives (24, 0, 8, 8).
            return new Rectangle(_offsetX * 8, _offsetY * 8, _width * 8, _height * 8);
        }
        public void SetColor(Color Black, Color Dark, Color Light, Color White)
        {
            SetBlack(Black);
            SetDark(Dark);
            SetLight(Light);
            SetWhite(White);
        }
        public void SetBlack(Color Black)
        {
            _colorizer.Parameters["black"].SetValue(ColorToFloat3(Black));
        }
        public void SetDark(Color Dark)
        {
            _colorizer.Parameters["dark"].SetValue(ColorToFloat3(Dark));
        }
        public void SetLight(Color Light)
        {
            _colorizer.Parameters["light"].SetValue(ColorToFloat3(Light));
        }
        public void SetWhite(Color White)
        {
            _colorizer.Parameters["white"].SetValue(ColorToFloat3(White));
        }
    }
}
