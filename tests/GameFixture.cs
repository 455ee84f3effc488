using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ScreenManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One real game for every test, run on a thread of its own, since its OpenGL context belongs
    /// to the thread that made it. Its input is scripted instead of read from the devices.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly Thread thread;

        internal HexTileGame Game;
        internal ScreenManager Manager;
        internal ScriptedInput Input = new ScriptedInput();
        internal TimeSpan Time;

        public GameFixture()
        {
            thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
                Game?.Dispose();
            });
            thread.Start();
            Run(() =>
            {
                Game = new HexTileGame();
                Game.RunOneFrame();
                Manager = Game.Components.OfType<ScreenManager>().Single();
                Manager.Input = Input;
            });
        }

        public void Run(Action action)
        {
            TaskCompletionSource done = new TaskCompletionSource();
            work.Add(() =>
            {
                try { action(); done.SetResult(); }
                catch (Exception e) { done.SetException(e); }
            });
            done.Task.GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            work.CompleteAdding();
            thread.Join();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    internal class ScriptedInput : InputState
    {
        public KeyboardState Keyboard;
        public GamePadState[] GamePads = new GamePadState[MaxInputs];

        public override void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentKeyboardStates[i] = Keyboard;
                CurrentGamePadStates[i] = GamePads[i];
            }
        }
    }

    /// <summary>
    /// Drives the game frame by frame, as the screen manager runs it, from its start screen.
    /// </summary>
    [Collection("Game")]
    public abstract class GameTest
    {
        private readonly GameFixture fixture;

        protected GameTest(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        internal ScreenManager Manager => fixture.Manager;
        internal Microsoft.Xna.Framework.Game Game => fixture.Game;
        internal GameScreen Top => Manager.GetScreens().Last();

        /// <summary>
        /// Runs the test on the game's thread, from a new start screen as the game opens on.
        /// </summary>
        protected void Run(Action test)
        {
            fixture.Run(() =>
            {
                Restart();
                test();
            });
        }

        protected void Restart()
        {
            foreach (GameScreen screen in Manager.GetScreens())
                Manager.RemoveScreen(screen);
            Manager.AddScreen(new StartScreen(), null);
            Frame();
        }

        protected void Frame(double seconds = 1 / 60.0)
        {
            TimeSpan elapsed = TimeSpan.FromSeconds(seconds);
            fixture.Time += elapsed;
            GameTime gameTime = new GameTime(fixture.Time, elapsed);
            Manager.Update(gameTime);
            Game.GraphicsDevice.Clear(Color.Black);
            Manager.Draw(gameTime);
        }

        /// <summary>
        /// Holds the keys and buttons down for the given time, a frame at a time, then lets go.
        /// </summary>
        protected void Hold(double seconds, PlayerIndex player, params object[] inputs)
        {
            fixture.Input.Keyboard = new KeyboardState(inputs.OfType<Keys>().ToArray());
            Buttons buttons = inputs.OfType<Buttons>().Aggregate((Buttons)0, (all, button) => all | button);
            fixture.Input.GamePads[(int)player] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds * 60)); frame++)
                Frame();
            fixture.Input.Keyboard = new KeyboardState();
            fixture.Input.GamePads[(int)player] = new GamePadState();
            Frame();
        }

        protected void Press(params object[] inputs) => Hold(0, PlayerIndex.One, inputs);

        protected void Press(PlayerIndex player, Buttons button) => Hold(0, player, button);

        protected void SetGamePad(PlayerIndex player, GamePadState state) => fixture.Input.GamePads[(int)player] = state;

        protected Color Pixel(int x, int y)
        {
            Color[] pixel = new Color[1];
            Game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        /// <summary>
        /// A private field of the first commit's screens, which nothing else shows.
        /// </summary>
        protected static T Field<T>(object owner, string name)
        {
            for (System.Type type = owner.GetType(); ; type = type.BaseType)
            {
                System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
        }
    }
}
