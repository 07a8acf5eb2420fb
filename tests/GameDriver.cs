using System;
using System.Collections.Generic;
using System.Reflection;
using FallingThing;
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
        public readonly Game1 Game = new Game1();

        public GameDriver()
        {
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        static List<Keys> HeldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        public void Press(Keys key) { HeldKeys.Add(key); }

        public void Release(Keys key) { HeldKeys.Remove(key); }

        public T Get<T>(string field)
        {
            return (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        }

        public void Dispose()
        {
            HeldKeys.Clear();
            Game.Dispose();
        }
    }
}
