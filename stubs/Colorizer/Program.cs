// Stand-in for the compiled Colorizer effect. MonoGame's effect compiler needs Wine and Windows
// DLLs on Linux, so the build runs this program instead: it writes Colorizer.xnb, an OpenGL MGFX
// effect holding the palette pixel shader in GLSL, straight into the built content folder.
using System.IO;
using System.Text;

// The texel's grey level picks one of four palette colours, darkest to lightest; alpha is kept and
// the result is tinted by the sprite's vertex colour. Each palette colour is a float[3] parameter
// whose elements take one register each: black in registers 0-2, dark 3-5, light 6-8, white 9-11.
const string Glsl = @"#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform vec4 ps_uniforms_vec4[12];
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    vec4 texel = texture2D(ps_s0, vTexCoord0.xy);
    float grey = dot(texel.rgb, vec3(0.299, 0.587, 0.114));
    vec3 colour;
    if (grey < 0.25)
        colour = vec3(ps_uniforms_vec4[0].x, ps_uniforms_vec4[1].x, ps_uniforms_vec4[2].x);
    else if (grey < 0.5)
        colour = vec3(ps_uniforms_vec4[3].x, ps_uniforms_vec4[4].x, ps_uniforms_vec4[5].x);
    else if (grey < 0.75)
        colour = vec3(ps_uniforms_vec4[6].x, ps_uniforms_vec4[7].x, ps_uniforms_vec4[8].x);
    else
        colour = vec3(ps_uniforms_vec4[9].x, ps_uniforms_vec4[10].x, ps_uniforms_vec4[11].x);
    gl_FragColor = vec4(colour, 1.0) * texel.a * vFrontColor;
}
";
string[] palette = { "black", "dark", "light", "white" };

var mgfx = new MemoryStream();
var w = new BinaryWriter(mgfx);
w.Write(Encoding.ASCII.GetBytes("MGFX"));
w.Write((byte)10); // format version
w.Write((byte)0); // OpenGL profile
w.Write(0x436F6C72); // effect key

// One constant buffer, named as the shader's uniform array.
w.Write(1);
w.Write("ps_uniforms_vec4");
w.Write((short)(palette.Length * 3 * 16));
w.Write(palette.Length);
for (var i = 0; i < palette.Length; i++)
{
    w.Write(i); // parameter index
    w.Write((ushort)(i * 3 * 16)); // byte offset
}

// One pixel shader, sampling the texture parameter through ps_s0.
w.Write(1);
w.Write(false);
var code = Encoding.ASCII.GetBytes(Glsl);
w.Write(code.Length);
w.Write(code);
w.Write((byte)1); // samplers
w.Write((byte)0); // Sampler2D
w.Write((byte)0); // texture slot
w.Write((byte)0); // sampler slot
w.Write(false); // no sampler state
w.Write("ps_s0");
w.Write((byte)palette.Length); // texture parameter index
w.Write((byte)1); // constant buffers
w.Write((byte)0);
w.Write((byte)0); // vertex attributes

// Parameters: the palette arrays of three scalars, then the texture.
w.Write(palette.Length + 1);
foreach (var name in palette)
{
    WriteParameter(name, 0, 3, 1);
    w.Write(3);
    for (var e = 0; e < 3; e++)
    {
        WriteParameter("", 0, 3, 1);
        w.Write(0); // elements
        w.Write(0); // members
        w.Write(0f);
    }
    w.Write(0); // members
}
WriteParameter("Texture", 3, 7, 0);
w.Write(0);
w.Write(0);

// One technique with one pass: no vertex shader, so SpriteBatch keeps its own.
w.Write(1);
w.Write("Colorize");
w.Write(0); // annotations
w.Write(1);
w.Write("Pass1");
w.Write(0);
w.Write(-1);
w.Write(0);
w.Write(false); // blend, depth and rasterizer states
w.Write(false);
w.Write(false);
w.Write(Encoding.ASCII.GetBytes("MGFX"));
w.Flush();

var xnb = new MemoryStream();
var x = new BinaryWriter(xnb);
x.Write(Encoding.ASCII.GetBytes("XNBd"));
x.Write((byte)5); // XNB version
x.Write((byte)0); // flags: uncompressed
x.Write(0); // file size, filled in below
x.Write7BitEncodedInt(1); // type readers
x.Write("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework");
x.Write(0);
x.Write7BitEncodedInt(0); // shared resources
x.Write7BitEncodedInt(1); // root object, read by type reader 1
x.Write((int)mgfx.Length);
x.Write(mgfx.ToArray());
x.Seek(6, SeekOrigin.Begin);
x.Write((int)xnb.Length);
x.Flush();

Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[0])));
File.WriteAllBytes(args[0], xnb.ToArray());

// Class (0 scalar, 3 object), type (3 single, 7 texture 2D), name, semantic, annotations, rows
// and columns.
void WriteParameter(string name, byte parameterClass, byte type, byte size)
{
    w.Write(parameterClass);
    w.Write(type);
    w.Write(name);
    w.Write("");
    w.Write(0);
    w.Write(size);
    w.Write(size);
}
