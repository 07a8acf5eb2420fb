using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FallingThing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FallingThing.Tests
{
    /// <summary>
    /// Runs the real Game1 frame by frame in its window (under Xvfb) and reads its private state.
    /// Keys go into the list that MonoGame's SDL event loop fills and Keyboard.GetState reads.
    /// </summary>
    sealed class GameDriver : IDisposable
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        public readonly Game1 Game = new Game1();

        public GameDriver()
        {
            // Exactly one fixed 1/60 s update each frame, however long the test takes between frames.
            Game.MaxElapsedTime = Game.TargetElapsedTime;
            Game.RunOneFrame();
        }

        public Player Player { get { return Get<Player>("player"); } }

        public List<Enemy> Enemies { get { return Get<List<Enemy>>("enemies"); } }

        public List<Enemy> Background { get { return Get<List<Enemy>>("backgroundEnemies"); } }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>
        /// Space from the menu, then the first play frame, with every block sent far below the
        /// screen so that none touches the player unless a test puts it there.
        /// </summary>
        public void StartRun()
        {
            Press(Keys.Space);
            Frames(2);
            Release(Keys.Space);
            foreach (Enemy e in Enemies.Concat(Background))
                e.Y = 2900;
        }

        static List<Keys> HeldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", Hidden).GetValue(null); }
        }

        public void Press(Keys key) { HeldKeys.Add(key); }

        public void Release(Keys key) { HeldKeys.Remove(key); }

        public T Get<T>(string field)
        {
            return (T)typeof(Game1).GetField(field, Hidden).GetValue(Game);
        }

        public void Set(string field, object value)
        {
            typeof(Game1).GetField(field, Hidden).SetValue(Game, value);
        }

        /// <summary>The sound effects that started playing during one frame.</summary>
        public List<SoundEffect> SoundsOfOneFrame()
        {
            Type pool = typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool");
            var playing = (List<SoundEffectInstance>)pool.GetField("_playingInstances", Hidden).GetValue(null);
            var before = playing.ToList();
            Frames(1);
            return playing.Except(before)
                .Select(i => (SoundEffect)typeof(SoundEffectInstance).GetField("_effect", Hidden).GetValue(i))
                .ToList();
        }

        public Color PixelAt(Vector2 position)
        {
            var pixel = new Color[1];
            Game.GraphicsDevice.GetBackBufferData(new Rectangle((int)position.X, (int)position.Y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        public void Dispose()
        {
            HeldKeys.Clear();
            Game.Dispose();
            // Disposing a game shuts OpenAL down for good; let the next game start it again, as a
            // new process would.
            FieldInfo audio = typeof(SoundEffect).GetField("_systemState", Hidden);
            audio.SetValue(null, Enum.ToObject(audio.FieldType, 0));
        }
    }
}
