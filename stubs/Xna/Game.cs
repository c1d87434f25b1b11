// A stand-in for the XNA Framework 4.0, which no package registry serves for net48 under Mono.
// The types in this file do real work: the game loop (Initialize, LoadContent, then fixed-step
// Update/Draw 60 times a second until Exit or the window closes), the game time, and the game
// window, which is a Windows Forms form as XNA's own window is on Windows. Its key events feed
// Keyboard.SetKey. The graphics device behind GraphicsDeviceManager is plain (see Graphics.cs).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        public GameTime() { }

        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalGameTime = totalGameTime;
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalGameTime { get; }
        public TimeSpan ElapsedGameTime { get; }
    }

    public sealed class GameWindow
    {
        internal GameWindow(Form form) { Form = form; }
        internal Form Form { get; }
        public IntPtr Handle => Form.Handle;
    }

    public class Game
    {
        // XNA's fixed step: 1/60 s, rounded to whole 100 ns ticks.
        static readonly TimeSpan Step = TimeSpan.FromTicks(166667);

        readonly GameForm form;
        internal GraphicsDeviceManager graphicsManager;
        bool initialized, exitRequested, windowClosed, finished, running;
        TimeSpan total;

        public Game()
        {
            form = new GameForm
            {
                Text = Assembly.GetEntryAssembly()?.GetName().Name ?? "Game",
                FormBorderStyle = FormBorderStyle.FixedSingle,
                MaximizeBox = false,
                ClientSize = new Size(640, 480),
            };
            form.FormClosed += (s, e) => windowClosed = true;
            Window = new GameWindow(form);
            Content = new ContentManager();
        }

        public ContentManager Content { get; }
        public GameWindow Window { get; }
        public GraphicsDevice GraphicsDevice => graphicsManager?.GraphicsDevice;

        public event EventHandler<EventArgs> Exiting;

        protected virtual void Initialize() => LoadContent();
        protected virtual void LoadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        // Only asks for the exit; the loop (Run or Tick) ends the game after the current frame.
        public void Exit() => exitRequested = true;

        // Shows the window, initializes once, then runs a frame every 1/60 s, pumping window messages
        // in between, until Exit() was called or the window was closed. Then raises Exiting once and
        // closes the window.
        public void Run()
        {
            if (running || finished) throw new InvalidOperationException("The game is already running or has ended.");
            running = true;
            try
            {
                form.Show();
                EnsureInitialized();
                Stopwatch clock = Stopwatch.StartNew();
                TimeSpan next = clock.Elapsed;
                while (true)
                {
                    Application.DoEvents();
                    if (exitRequested || windowClosed) break;
                    TimeSpan wait = next - clock.Elapsed;
                    if (wait > TimeSpan.Zero)
                    {
                        Thread.Sleep(Math.Max(1, Math.Min(5, (int)wait.TotalMilliseconds)));
                        continue;
                    }
                    RunFrame();
                    next += Step;
                    if (clock.Elapsed - next > TimeSpan.FromSeconds(0.5)) next = clock.Elapsed; // far behind: do not catch up
                }
                Finish();
            }
            finally
            {
                running = false;
                if (!form.IsDisposed) form.Dispose();
            }
        }

        // Runs one frame (initializing first if needed) without Run's loop, so a test can step the
        // game. If Exit() was asked for before it, no frame runs; if it was asked for by now, Exiting
        // is raised once and the window closed. After that, Tick does nothing.
        public void Tick()
        {
            if (finished) return;
            EnsureInitialized();
            if (!running) Application.DoEvents();
            if (!exitRequested && !windowClosed) RunFrame();
            if ((exitRequested || windowClosed) && !running) Finish();
        }

        void EnsureInitialized()
        {
            if (initialized) return;
            initialized = true;
            graphicsManager?.ApplyChanges(); // XNA makes the device with the preferred size here
            Initialize();
        }

        void RunFrame()
        {
            total += Step;
            GameTime time = new GameTime(total, Step);
            Update(time);
            Draw(time);
        }

        void Finish()
        {
            if (finished) return;
            finished = true;
            Exiting?.Invoke(this, EventArgs.Empty);
            if (!form.IsDisposed)
            {
                form.Close();
                form.Dispose();
            }
        }
    }

    // The game window. Every key is an input key here (arrows, Tab and Enter included), and key
    // events go to Keyboard.SetKey as XNA keys; all keys are released when the window deactivates or
    // loses the keyboard focus.
    sealed class GameForm : Form
    {
        public GameForm()
        {
            KeyPreview = true;
            StartPosition = FormStartPosition.CenterScreen;
        }

        protected override bool IsInputKey(System.Windows.Forms.Keys keyData) => true;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Keyboard.SetKey(Map(e.KeyData), true);
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            Keyboard.SetKey(Map(e.KeyData), false);
            base.OnKeyUp(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            Keyboard.ReleaseAll();
            base.OnDeactivate(e);
        }

        // Mono's Windows Forms without a window manager reports losing the keyboard only this way.
        protected override void OnLostFocus(EventArgs e)
        {
            Keyboard.ReleaseAll();
            base.OnLostFocus(e);
        }

        // XNA's key values are the Windows virtual-key codes, as Windows Forms' are, so most keys map
        // by value; the generic modifier keys become the left-hand ones.
        static Input.Keys Map(System.Windows.Forms.Keys keyData)
        {
            switch (keyData & System.Windows.Forms.Keys.KeyCode)
            {
                case System.Windows.Forms.Keys.ShiftKey: return Input.Keys.LeftShift;
                case System.Windows.Forms.Keys.ControlKey: return Input.Keys.LeftControl;
                case System.Windows.Forms.Keys.Menu: return Input.Keys.LeftAlt;
                default: return (Input.Keys)(int)(keyData & System.Windows.Forms.Keys.KeyCode);
            }
        }
    }

    public class GraphicsDeviceManager
    {
        readonly Game game;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game ?? throw new ArgumentNullException(nameof(game));
            if (game.graphicsManager != null) throw new ArgumentException("The game already has a GraphicsDeviceManager.", nameof(game));
            game.graphicsManager = this;
            GraphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }

        public GraphicsDevice GraphicsDevice { get; }
        public int PreferredBackBufferWidth { get; set; } = 800;
        public int PreferredBackBufferHeight { get; set; } = 480;
        public bool IsFullScreen { get; set; }

        // The viewport and the window's client area take the preferred size; full screen makes the
        // window borderless and maximized.
        public void ApplyChanges()
        {
            int width = PreferredBackBufferWidth, height = PreferredBackBufferHeight;
            GraphicsDevice.Viewport = new Viewport(0, 0, width, height);
            Form form = game.Window.Form;
            if (form.IsDisposed) return;
            form.WindowState = FormWindowState.Normal;
            form.FormBorderStyle = IsFullScreen ? FormBorderStyle.None : FormBorderStyle.FixedSingle;
            form.ClientSize = new Size(width, height);
            if (IsFullScreen) form.WindowState = FormWindowState.Maximized;
        }
    }
}
