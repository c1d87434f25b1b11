/*
 * Keeps itself in the static game field and asks for a 640x480 back buffer. LoadContent fills
 * Resources, builds the cube effect, the audio engine and the sound bank, loads the key bindings
 * and then lets the title take input. Each frame, Update runs the transition before the scene that
 * the static scene byte selects. Draw clears to black, draws that scene and then draws the
 * transition over it. A scene value other than 0 to 2 runs no scene, but the transition still
 * runs. Many other classes read and write the static fields.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// The game itself: loads the resources, then runs the transition and the current scene each
    /// frame. Scene 0 is the title, 1 the game and 2 the Options screen. All 2D layout is done on
    /// a 640x480 screen that screenstretchmatrix scales to the back buffer.
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Only Title has a name; Update and Draw compare scene with plain numbers.
        /// </summary>
        public static class SCENES
        {
            public const byte Title = 0;
        }

        public static GraphicsDeviceManager graphics;
        public static BasicEffect cubeEffect;
        public static Vector2 screensize = new Vector2(640, 480);
        /// <summary>
        /// Every entry is 4:3, the same shape as the 640x480 layout space.
        /// </summary>
        public static List<Vector2> resolutions = new List<Vector2> { new Vector2(640, 480), new Vector2(800, 600), new Vector2(1024, 768), new Vector2(1280, 960) };
        public static Matrix screenstretchmatrix = Matrix.Identity;
        /// <summary>
        /// Set once in LoadContent from the viewport; Speaker's projection uses it.
        /// </summary>
        public static float aspectRatio;
        /// <summary>
        /// Speaker adds its looping song here.
        /// </summary>
        public static List<SoundEffectInstance> seinstances = new List<SoundEffectInstance>();
        public static List<Cue> cues = new List<Cue>();
        public static AudioEngine engine;
        public static SoundBank soundBank;
        public static string username, password;
        public static int uid;
        public static bool online, gaediting;
        public static Game1 game;
        public static byte scene = 0;

        SpriteBatch spriteBatch;
        Title title = new Title();
        GameState gameState = new GameState();
        Options options = new Options();
        TransitionHandler transition = new TransitionHandler();

        public Game1(IntPtr drawSurface, bool editing)
        {
            game = this;
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 640;
            graphics.PreferredBackBufferHeight = 480;
            Content.RootDirectory = "Content";
            gaediting = editing;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Resources.load(Content, GraphicsDevice);
            cubeEffect = new BasicEffect(GraphicsDevice);
            // Default cube texture; TimeButton swaps it while it draws and then puts this one
            // back.
            cubeEffect.Texture = Resources.cubeTexture;
            cubeEffect.TextureEnabled = true;
            aspectRatio = GraphicsDevice.Viewport.AspectRatio;
            engine = new AudioEngine("Content/Sounds.xgs");
            soundBank = new SoundBank(engine, "Content/Sound Bank.xsb");
            Options.loadkeys();
            // Input opens only after the key bindings are loaded.
            Title.acceptinput = true;
        }

        protected override void Update(GameTime gameTime)
        {
            transition.Update(gameTime);
            if (scene == 0) title.Update(gameTime);
            else if (scene == 1) gameState.Update(gameTime);
            else if (scene == 2) options.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            if (scene == 0) title.Draw(spriteBatch, GraphicsDevice, cubeEffect);
            else if (scene == 1) gameState.Draw(spriteBatch, GraphicsDevice);
            else if (scene == 2) options.Draw(spriteBatch);
            // Drawn last, so the transition covers the scene.
            transition.Draw(spriteBatch);
            base.Draw(gameTime);
        }
    }
}
