/*
 * Runs the title menu: Update reads input into a ControlState each frame and branches on the
 * private `scene` value (0 main list, 1 level list, 2 options list, 3 username/password entry).
 * Selection changes start a 90° turn of a textured cube, and a highlight bar glides toward the
 * selected row. Draw renders the background, the highlight, the text for the current scene, the
 * cube and a notice panel that shrinks away a few seconds after its message is set. The public
 * static fields are shared with the rest of the game, and Update does nothing at all until
 * `acceptinput` is set true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Six_Sided_Sanctuary
{
    class Title
    {

        /// <summary>
        /// Camera for the spinning cube: it sits at CameraPosition, 6 units along +Z, looking at
        /// the origin.
        /// </summary>
        Vector3 CameraTarget = new Vector3(0, 0, 0);
        Vector3 CameraUp = Vector3.Up;
        public static Vector3 CameraPosition = new Vector3(0, 0, 6);
        /// <summary>
        /// Text shown in the top-right notice panel; Draw shows it only while `height` is exactly
        /// 96.
        /// </summary>
        public static string sysmes = "No username supplied\nEnjoy the game!";

        /// <summary>
        /// Milliseconds before the notice panel starts shrinking; once it reaches zero, `height`
        /// loses 4 pixels every frame.
        /// </summary>
        public static double vanishtimer = 3000;
        public static int height = 96;

        /// <summary>
        /// Menu cube, rotated about Y by `rot` in Draw; its `sides` table is filled on the first
        /// active Update.
        /// </summary>
        ManualCube basicoptions = new ManualCube(new Vector3(.65f, .65f, .65f), new Vector3(0, .1f, 0));
        /// <summary>
        /// Guards the one-time `sides` setup in Update.
        /// </summary>
        bool set = false;
        float rot = 0;

        /// <summary>
        /// Frames counted in the current turn; the turn stops at 10 frames of 9° each, a quarter
        /// turn. Because `moving` starts true, the cube makes one quarter turn as soon as input is
        /// accepted.
        /// </summary>
        int moved = 0;
        bool moving = true;
        /// <summary>
        /// Turn direction: true adds to `rot` (moving up), false subtracts (moving down).
        /// </summary>
        bool flip = false;

        /// <summary>
        /// Main-list row, 0 to 2. `subsel` is the highlighted row in the options list, which can
        /// differ from the option index when the list has scrolled.
        /// </summary>
        byte sel = 0;
        byte subsel = 0;
        /// <summary>
        /// Current top-left of the highlight bar. It starts one pixel off the row-0 target (235,
        /// 314), so it settles at once.
        /// </summary>
        Vector2 drawPosition = new Vector2(234, 313);

        /// <summary>
        /// Last frame's input, compared with the current one so Enter, Start, A and B fire once per
        /// press instead of every frame held.
        /// </summary>
        ControlState prevstate = new ControlState();

        /// <summary>
        /// Milliseconds of cooldown between scroll steps; `canscroll` is set again once it runs
        /// out.
        /// </summary>
        double scrolltimer = 200;

        bool canscroll = true;

        /// <summary>
        /// Absolute index of the selected options row (or level), as opposed to `subsel`, which is
        /// the on-screen position.
        /// </summary>
        public static int scrolltrack = 0;
        byte scene = 0;
        /// <summary>
        /// Highlight row offset used for the bar's target Y (314 + 29 per row).
        /// </summary>
        int drawsel = 0;

        /// <summary>
        /// How many 29-pixel rows the options list has been shifted up.
        /// </summary>
        int selscroll = 0;

        /// <summary>
        /// Sound effect master volume, 0 to 1 in steps of 0.1.
        /// </summary>
        public static float volume = 1f;

        /// <summary>
        /// Index into Game1.resolutions of the current back-buffer size.
        /// </summary>
        public static byte resselect = 0;
        bool playedintro = false;

        string entered = "";
        /// <summary>
        /// Doubles as the login step: Update compares it with the username prompt text to decide
        /// whether Enter stores a username or sends the login.
        /// </summary>
        string prompt = "Enter your username";
        /// <summary>
        /// Milliseconds before the next typed character is accepted; each accepted key sets it to
        /// 100.
        /// </summary>
        double typetimer = 0;

        /// <summary>
        /// Keys held when the last character was typed, used to prefer a newly pressed key over one
        /// still held.
        /// </summary>
        Keys[] prevkeys;

        public static bool acceptinput = false;

        public void Update(GameTime gameTime)
        {
            // Nothing, not even animation or timers, advances until this is true.
            if (acceptinput)
            {
                // Restarts music whenever it has stopped and the music option (index 4) is on. The
                // intro track plays the first time, then the looping menu track on every later
                // restart.
                if (Options.selected[4] && MediaPlayer.State == MediaState.Stopped)
                {
                    if (!playedintro)
                    {
                        MediaPlayer.Play(Resources.smenuintro);
                        playedintro = true;
                    }
                    else
                    {
                        MediaPlayer.Play(Resources.smenu);
                    }
                }

                typetimer -= gameTime.ElapsedGameTime.TotalMilliseconds;

                ControlState cs = new ControlState();
                cs.getstate();

                // Typing is polled at most once per 100 ms of typetimer, which throttles key
                // repeat while a key is held.
                if (scene == 3 && typetimer <= 0)
                {
                    KeyboardState currentKeyboardState = new KeyboardState();;
                    bool caps = false;

                    currentKeyboardState = Keyboard.GetState();
                    Keys[] pressedkeys = currentKeyboardState.GetPressedKeys();

                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift)) caps = true;

                    // Backspace removes one character per accepted tick, and the length check
                    // keeps an empty entry from throwing.
                    if (currentKeyboardState.IsKeyDown(Keys.Back) && entered.Length > 0)
                    {
                        entered = entered.Remove(entered.Length - 1);
                    }

                    // With two or more keys down, a first key that was already held on the last
                    // typed tick is swapped for the second, so pressing a new key while still
                    // holding the old one types the new key.
                    if (pressedkeys.Length > 1 && prevkeys != null && prevkeys.Contains(pressedkeys[0])) pressedkeys[0] = pressedkeys[1];

                    if (pressedkeys.Length >= 1)
                    {
                        entered += Keyget.ConvertKeyToChar(pressedkeys[0], caps);
                        prevkeys = pressedkeys;
                        typetimer = 100;
                    }
                }

                if (scene == 3)
                {
                    // Enter or Start, edge-triggered against prevstate, advances the login: the
                    // first press stores the username and asks for the password, the second sends
                    // both.
                    if (cs.keypressed(Keys.Enter) && !prevstate.keypressed(Keys.Enter) || cs.keypressed(Buttons.Start) && !prevstate.keypressed(Buttons.Start))
                    {
                        if (prompt == "Enter your username")
                        {
                            Game1.username = entered;
                            prompt = "Enter your password";
                            entered = "";
                        }
                        else
                        {
                            string s = "";
                            try
                            {
                                // Posts the username and the typed password as form fields "u" and
                                // "p", and reads the reply as UTF-8 text. A WebException turns
                                // into the marker "Failure".
                                using (System.Net.WebClient client = new System.Net.WebClient())
                                    s = System.Text.Encoding.UTF8.GetString(client.UploadValues("http://scores.example/gamelog.php", new System.Collections.Specialized.NameValueCollection { { "u", Game1.username }, { "p", entered } }));
                            }
                            catch (System.Net.WebException)
                            {
                                s = "Failure";
                            }
                            if (s != "Failure")
                            {
                                Game1.online = true;
                                // Any reply other than "Failure" is parsed as the integer user id.
                                // The notice panel is then reset to full height with a fresh 3 s
                                // timer so the new message shows.
                                Game1.uid = int.Parse(s);
                                sysmes = "Logged in correctly";
                                scene = 0;
                                height = 96;
                                vanishtimer = 3000;
                            }
                            else
                            {
                                // On failure the prompt returns to the username step, so the next
                                // Enter stores a username again.
                                prompt = "Enter your username";
                            }
                        }
                    }
                    // In scene 3 prevstate is refreshed here every frame, even while the cube is
                    // turning.
                    prevstate = cs;
                }

                // The bar moves in a straight line toward the row target at no more than 250 px/s,
                // cut to whole pixels. At 60 fps that is 250 × 0.0167 ≈ 4.2, so about 4 px per
                // frame, and the last step is the exact remaining distance.
                Vector2 target = new Vector2(235, 314 + drawsel * 29);
                Vector2 direction = new Vector2(target.X - drawPosition.X, target.Y - drawPosition.Y);
                direction.Normalize();
                direction = Vector2.Multiply(direction, (int)Math.Min((Vector2.Distance(drawPosition, target)), 250 * gameTime.ElapsedGameTime.TotalSeconds));
                drawPosition.X += direction.X;
                drawPosition.Y += direction.Y;

                scrolltimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                if (scrolltimer <= 0)
                {
                    canscroll = true;
                }

                vanishtimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                if (vanishtimer <= 0)
                {
                    height -= 4;
                }

                // Fills the cube's 6×6 `sides` table once; only column 0 of rows 0, 1, 4 and 5 is
                // given values.
                if (!set)
                {
                    basicoptions.sides = new float[6, 6];
                    basicoptions.sides[0, 0] = 2;
                    basicoptions.sides[1, 0] = 3;
                    basicoptions.sides[4, 0] = 1;
                    basicoptions.sides[5, 0] = 0;
                    set = true;
                }

                bool handled = false;

                // Navigation and selection are ignored while the cube is turning, so each move
                // finishes its 10-frame quarter turn first.
                if (!moving)
                {
                    if (canscroll)
                    {
                        if (scene == 0)
                        {
                            bool a = false;

                            // Up or down changes `sel` and `drawsel` together, starts a turn (flip
                            // decides the direction), and blocks scrolling for 100 ms.
                            if ((cs.keypressed(Options.controlkeys[1]) || cs.keypressed(Buttons.LeftThumbstickUp)) && sel > 0)
                            {
                                a = true;
                                sel--;
                                drawsel--;
                                canscroll = false;
                                moving = true;
                                flip = true;
                                scrolltimer = 100;
                            }

                            if ((cs.keypressed(Options.controlkeys[0]) || cs.keypressed(Buttons.LeftThumbstickDown)) && ((scene == 0 && sel < 2) || (scene == 2 && sel < 6)))

                            {
                                a = true;
                                sel++;
                                drawsel++;
                                canscroll = false;
                                flip = false;
                                moving = true;
                                scrolltimer = 100;
                            }

                            // Each move plays one of four rotate sounds and, independently, one of
                            // four hover sounds, picked at random.
                            if (a)
                            {
                                Random r = new Random();
                                int sound = r.Next(0, 4);
                                if (sound == 0) Resources.menuCuberot1.Play();
                                if (sound == 1) Resources.menuCuberot2.Play();
                                if (sound == 2) Resources.menuCuberot3.Play();
                                if (sound == 3) Resources.menuCuberot4.Play();
                                sound = r.Next(0, 4);
                                if (sound == 0) Resources.menuHover1.Play();
                                if (sound == 1) Resources.menuHover2.Play();
                                if (sound == 2) Resources.menuHover3.Play();
                                if (sound == 3) Resources.menuHover4.Play();
                            }
                        }

                        if (scene == 2)
                        {
                            // Row 5 adjusts SFX volume with left/right in 0.1 steps, with a 150 ms
                            // cooldown. The clamp below absorbs float drift past 0 or 1, and the
                            // result is pushed to SoundEffect.MasterVolume.
                            if (scrolltrack == 5 && scrolltimer <= 0)
                            {
                                if ((cs.keypressed(Buttons.LeftThumbstickRight) || cs.keypressed(Options.controlkeys[3])) && volume < 1)
                                {
                                    Resources.menuHover1.Play();
                                    volume += .1f;
                                    scrolltimer = 150;
                                }

                                if ((cs.keypressed(Buttons.LeftThumbstickLeft) || cs.keypressed(Options.controlkeys[2])) && volume > 0)
                                {
                                    Resources.menuHover2.Play();
                                    volume -= .1f;
                                    scrolltimer = 150;
                                }

                                if (volume < 0) volume = 0;
                                if (volume > 1) volume = 1;

                                SoundEffect.MasterVolume = volume;
                            }

                            // Row 6 steps through Game1.resolutions, staying inside 0..Count-1. It
                            // applies the new back-buffer size and rebuilds the stretch matrix
                            // from the 640×480 design size, so 1280×960 gives a scale of (2, 2).
                            if (scrolltrack == 6 && scrolltimer <= 0)
                            {
                                if ((cs.keypressed(Buttons.LeftThumbstickRight) || cs.keypressed(Options.controlkeys[3])) && resselect < Game1.resolutions.Count - 1)
                                {
                                    Resources.menuHover1.Play();
                                    resselect++;
                                    scrolltimer = 150;
                                    Game1.screensize = Game1.resolutions[resselect];
                                    Game1.graphics.PreferredBackBufferWidth = (int)Game1.screensize.X;
                                    Game1.graphics.PreferredBackBufferHeight = (int)Game1.screensize.Y;
                                    Game1.screenstretchmatrix = Matrix.CreateScale((Game1.graphics.PreferredBackBufferWidth / 640f), (Game1.graphics.PreferredBackBufferHeight / 480f), 1f);
                                    Game1.graphics.ApplyChanges();
                                }

                                if ((cs.keypressed(Buttons.LeftThumbstickLeft) || cs.keypressed(Options.controlkeys[2])) && resselect > 0)
                                {
                                    Resources.menuHover2.Play();
                                    resselect--;
                                    scrolltimer = 150;
                                    Game1.screensize = Game1.resolutions[resselect];
                                    Game1.graphics.PreferredBackBufferWidth = (int)Game1.screensize.X;
                                    Game1.graphics.PreferredBackBufferHeight = (int)Game1.screensize.Y;
                                    Game1.screenstretchmatrix = Matrix.CreateScale((Game1.graphics.PreferredBackBufferWidth / 640f), (Game1.graphics.PreferredBackBufferHeight / 480f), 1f);
                                    Game1.graphics.ApplyChanges();
                                }
                            }

                            // Each press changes exactly one of subsel or selscroll by one,
                            // together with scrolltrack, so subsel + selscroll stays equal to
                            // scrolltrack. Down is allowed while that sum is below 8, giving rows
                            // 0 to 8.
                            bool a = false;
                            if ((cs.keypressed(Options.controlkeys[1]) || cs.keypressed(Buttons.LeftThumbstickUp)) && subsel + selscroll > 0)
                            {
                                a = true;
                                if ((scrolltrack < 3 || scrolltrack + 4 > 9) && subsel + selscroll > 0)
                                {
                                    subsel--;
                                    drawsel--;
                                }
                                else
                                {
                                    selscroll--;
                                }
                                canscroll = false;
                                scrolltimer = 200;
                                scrolltrack--;
                            }

                            if ((cs.keypressed(Options.controlkeys[0]) || cs.keypressed(Buttons.LeftThumbstickDown)) && subsel + selscroll + 2 < 10)
                            {
                                a = true;
                                // Moving down, the bar itself moves for the first two rows and
                                // after row 5, and the list scrolls in between. From row 0, eight
                                // presses give subsel 1, 2, then selscroll 1–4, then subsel 3, 4.
                                if (scrolltrack < 2 || scrolltrack + 5 > 10)
                                {
                                    subsel++;
                                    drawsel++;
                                }
                                else
                                {
                                    selscroll++;
                                }
                                canscroll = false;
                                scrolltrack++;
                                scrolltimer = 200;
                            }

                            if (a)
                            {
                                Random r = new Random();
                                int sound = r.Next(0, 4);
                                if (sound == 0) Resources.menuHover1.Play();
                                if (sound == 1) Resources.menuHover2.Play();
                                if (sound == 2) Resources.menuHover3.Play();
                                if (sound == 3) Resources.menuHover4.Play();
                            }
                        }
                    }

                    // Back (control key 9 or B, edge-triggered) returns to the main list, clears
                    // every selection and scroll value, and saves the options.
                    if (cs.keypressed(Options.controlkeys[9]) && !prevstate.keypressed(Options.controlkeys[9]) || cs.keypressed(Buttons.B) && !prevstate.keypressed(Buttons.B))
                    {
                        selscroll = 0;
                        scrolltrack = 0;
                        scene = 0;
                        sel = 0;
                        subsel = 0;
                        drawsel = 0;
                        Options.saveoptions();
                    }

                    // Accept (control key 8 or A, edge-triggered) plays one of four random select
                    // sounds, then acts on the current scene.
                    if (cs.keypressed(Options.controlkeys[8]) && !prevstate.keypressed(Options.controlkeys[8]) || cs.keypressed(Buttons.A) && !prevstate.keypressed(Buttons.A))
                    {
                        Random r = new Random();
                        int sound = r.Next(0, 4);
                        if (sound == 0) Resources.menuSelect1.Play();
                        if (sound == 1) Resources.menuSelect2.Play();
                        if (sound == 2) Resources.menuSelect3.Play();
                        if (sound == 3) Resources.menuSelect4.Play();

                        if (scene == 1)
                        {

                            // When subsel + 1 reaches the level count, the selection wraps to 0
                            // instead of loading, and `handled` is set.
                            if (subsel + 1 >= GameState.levels.Count)
                            {
                                subsel = 0;
                                handled = true;
                            }
                            else
                            {
                                // Levels are loaded by name as levels[scrolltrack + 1] + ".xml",
                                // and currentlevel takes the same index. The switch to game scene
                                // 1 is immediate, music stops, and the cube texture is set on both
                                // effects.
                                GameState.currentlevel = scrolltrack + 1;
                                GameState.load(GameState.levels[scrolltrack + 1] + ".xml");
                                Game1.scene = 1;
                                MediaPlayer.Stop();
                                Game1.cubeEffect.Texture = Resources.cubeTexture;
                                Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
                                Player.movecount = 0;
                            }
                        }

                        if (scene == 0)
                        {
                            if (!handled)
                            {
                                if (sel == 0)
                                {
                                    // Play loads the level list if it is empty, loads
                                    // "newoverworld1.xml" as level 17, adds 1 to progress, and
                                    // hands the switch to scene 1 to TransitionHandler instead of
                                    // setting Game1.scene directly.
                                    if (GameState.levels.Count == 0) GameState.loadlevellist();
                                    GameState.currentlevel = 17;
                                    GameState.load("newoverworld1.xml");
                                    Game1.cubeEffect.Texture = Resources.cubeTexture;
                                    Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
                                    GameState.progress.Add(1);
                                    TransitionHandler.scenetoload = 1;
                                    TransitionHandler.transitioning = true;
                                }
                                if (sel == 1)
                                {
                                    Game1.scene = 2;
                                }
                                if (sel == 2) Game1.game.Exit();
                            }
                        }
                        if (scene == 2)
                        {
                            // Row 7 only ever switches to fullscreen. Every other row flips its
                            // flag in Options.selected at the same index, and switching music (row
                            // 4) on resumes playback.
                            if (scrolltrack == 7)
                            {
                                Game1.graphics.IsFullScreen = true;
                                Game1.graphics.ApplyChanges();
                            }
                            else
                            {
                                Options.selected[scrolltrack] = !Options.selected[scrolltrack];
                                if (scrolltrack == 4 && Options.selected[scrolltrack])
                                {
                                    MediaPlayer.Resume();
                                }
                            }
                        }
                    }

                    // Outside scene 3, prevstate is only refreshed while the cube is still.
                    prevstate = cs;
                }


                // Adds or subtracts 9° per frame; after 10 frames the turn stops at exactly 90°.
                if (moving)
                {
                    if (flip)
                    {
                        rot += MathHelper.ToRadians(9);
                    }
                    else
                    {
                        rot -= MathHelper.ToRadians(9);
                    }
                    moved++;
                }

                if (moved == 10)
                {
                    moving = false;
                    moved = 0;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, GraphicsDevice graphicsDevice, BasicEffect cubeEffect)
        {

            // The 640×480 layout is drawn through screenstretchmatrix, so every coordinate below
            // is in design pixels whatever the back-buffer size.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Game1.screenstretchmatrix);
            spriteBatch.Draw(Resources.titlescreen, new Rectangle(0, 0, 640, 480), new Rectangle(0, 0, 640, 480), Color.White);
            // Highlight bar: the 170×26 strip stored under the 480-pixel background in the same
            // texture, drawn at half opacity.
            spriteBatch.Draw(Resources.titlescreen, new Rectangle((int)drawPosition.X, (int)drawPosition.Y, 170, 26), new Rectangle(0, 480, 170, 26), Color.White * .5f);

            int off = 0;
            // Rows 5 and 6 (volume and resolution) use the second row of arrow sprites, 16 pixels
            // lower in the sheet, to mark left/right adjustable rows.
            if (scrolltrack == 5 || scrolltrack == 6) off = 16;

            spriteBatch.Draw(Resources.buttons, new Rectangle((int)drawPosition.X - 16, (int)drawPosition.Y + 6, 16, 16), new Rectangle(0, off, 16, 16), Color.White);
            spriteBatch.Draw(Resources.buttons, new Rectangle((int)drawPosition.X + 170, (int)drawPosition.Y + 6, 16, 16), new Rectangle(16, off, 16, 16), Color.White);
            spriteBatch.End();
            if (scene == 0)
            {
                // Text rows sit 29 px apart starting at 318, four pixels below the bar's target Y
                // of 314 + 29 × drawsel.
                drawstringcentered("Play", 318, spriteBatch);
                drawstringcentered("Options", 318 + 29, spriteBatch);
                drawstringcentered("Quit", 318 + (29 * 2), spriteBatch);
            }

            if (scene == 2)
            {
                string s = "Off";
                if (Options.selected[0]) s = "On";
                // Option rows start at 318, 29 px apart, and are shifted up by selscroll rows, so
                // rows scrolled past sit above the visible area.
                drawstringcentered("Hints:" + s, 318 - (selscroll * 29), spriteBatch);

                s = "Off";
                if (Options.selected[1]) s = "On";
                drawstringcentered("Counter:" + s, 347 - (selscroll * 29), spriteBatch);

                s = "Off";
                if (Options.selected[2]) s = "On";
                drawstringcentered("Lighting:" + s, 376 - (selscroll * 29), spriteBatch);

                s = "Off";
                if (Options.selected[3]) s = "On";
                drawstringcentered("FPS:" + s, 405 - (selscroll * 29), spriteBatch);

                s = "Off";
                if (Options.selected[4]) s = "On";
                drawstringcentered("Music:" + s, 434 - (selscroll * 29), spriteBatch);

                s = "Off";
                drawstringcentered("SFXVolume", 463 - (selscroll * 29), spriteBatch);

                string s2 = Game1.screensize.X + "X" + Game1.screensize.Y;
                drawstringcentered(s2, 492 - (selscroll * 29), spriteBatch);

                s = "Off";
                if (Game1.graphics.IsFullScreen) s = "On";
                drawstringcentered("Fullscreen:" + s, 521 - (selscroll * 29), spriteBatch);

                s = "Off";
                if (Options.selected[8]) s = "On";
                drawstringcentered("Flat HUD:" + s, 550 - (selscroll * 29), spriteBatch);

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, Game1.screenstretchmatrix);

                if (scrolltrack == 5)
                {
                    // Ten-segment volume bar, shown only while row 5 is selected: segment i uses
                    // the filled sprite when i/10 is below volume, so volume 1 fills all ten and
                    // volume 0 fills none.
                    for (int i = 0; i < 10; i++)
                    {
                        if ((float)i / 10 < volume)
                        {
                            spriteBatch.Draw(Resources.ui, new Rectangle(430 + i * 20, 463 - (selscroll * 29), 16, 48), new Rectangle(64, 0, 16, 48), Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(Resources.ui, new Rectangle(430 + i * 20, 463 - (selscroll * 29), 16, 48), new Rectangle(64, 48, 16, 48), Color.White);
                        }
                    }
                }
                spriteBatch.End();
            }

            if (scene == 1)
            {
                int stscroll = 0;
                // Each non-null level name is drawn at y = 289 + 29 × index − 29 × selscroll. A
                // name is skipped only when it is at least two entries above scrolltrack and not
                // among the last five entries.
                foreach (string s in GameState.levels)
                {
                    if (s != null && (stscroll > (scrolltrack - 2) || stscroll + 5 >= GameState.levels.Count))
                    {
                        drawstringcentered(s, 289 + 29 + (29 * (stscroll - 1)) - (selscroll * 29), spriteBatch);
                    }
                    stscroll++;
                }

                // Shows the stored best score at index scrolltrack.
                drawstring2d("Best Score: " + GameState.scores[scrolltrack].ToString(), new Vector2(0, 464), spriteBatch, graphicsDevice, Color.Black, Resources.font);
            }

            // These device states are set again before the 3D pass because the SpriteBatch passes
            // above change them.
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
            // The cube spins about Y by `rot` at the origin with a 45° perspective, near plane 1
            // and far plane 10000, drawn with the menu texture and lighting off.
            cubeEffect.World = Matrix.CreateRotationY(rot) *
                Matrix.CreateTranslation(Vector3.Zero);

            cubeEffect.View = Matrix.CreateLookAt(CameraPosition,
                CameraTarget, CameraUp);
            cubeEffect.Projection =
                Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f),
                Game1.aspectRatio, 1.0f, 10000.0f);
            cubeEffect.TextureEnabled = true;
            cubeEffect.Texture = Resources.menu;
            cubeEffect.LightingEnabled = false;

            // Renders the cube once for each pass of the effect's current technique.
            foreach (EffectPass pass in cubeEffect.CurrentTechnique.Passes)
            {
                pass.Apply();

                basicoptions.RenderToDevice(graphicsDevice);

            }

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, Game1.screenstretchmatrix);
            // Notice panel, 128 wide at the top right, with a 64×64 source scaled to the current
            // `height`. Once height drops below 96 the message is hidden while the panel keeps
            // shrinking.
            spriteBatch.Draw(Resources.ui, new Rectangle(512, 0, 128, height), new Rectangle(0, 128, 64, 64), Color.White);
            spriteBatch.End();
            if (height == 96) drawstring2d(sysmes, new Vector2(522, 10), spriteBatch, graphicsDevice, Color.White, Resources.small);

            if (scene == 3)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, Game1.screenstretchmatrix);
                // Scene 3 draws a text-entry box with the prompt and the typed text in their fixed
                // positions inside it.
                spriteBatch.Draw(Resources.textentry, new Rectangle(175, 155, 290, 165), Color.White);
                spriteBatch.End();

                drawstring2d(prompt, new Vector2(202, 183), spriteBatch, graphicsDevice, Color.White, Resources.font);
                drawstring2d(entered, new Vector2(206, 273), spriteBatch, graphicsDevice, Color.White, Resources.small);

            }
        }

        /// <summary>
        /// Draws text once in the given font and colour, inside a batch the caller has already
        /// begun.
        /// </summary>
        public static void drawstring(string text, Vector2 pos, SpriteBatch spriteBatch, Color col, SpriteFont spf)
        {
            Vector2 shadpos = new Vector2(pos.X, pos.Y + 2);
            spriteBatch.DrawString(spf, text, pos, col);
        }

        /// <summary>
        /// Wraps a single string in its own Begin/End pass, using the stretch matrix and point
        /// sampling. It then restores blend, culling, sampling and depth testing so 3D drawing
        /// after it renders correctly.
        /// </summary>
        public static void drawstring2d(string text, Vector2 pos, SpriteBatch spriteBatch, GraphicsDevice graphicsDevice, Color col, SpriteFont spf)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, Game1.screenstretchmatrix);
            drawstring(text, pos, spriteBatch, col, spf);
            spriteBatch.End();

            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
            graphicsDevice.DepthStencilState = new DepthStencilState() { DepthBufferEnable = true };
        }

        /// <summary>
        /// Centres text in the 153-pixel span starting at x 243: a 53-pixel-wide string gets x =
        /// 243 + (153 − 53)/2 = 293. A light-blue copy 2 px lower is drawn first as a shadow, then
        /// white on top, each call in its own batch.
        /// </summary>
        public static void drawstringcentered(string text, int y, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, Game1.screenstretchmatrix);
            int x = (int)(243 + ((153 - Resources.bigmenu.MeasureString(text).X) / 2));
            Color shad = new Color(82, 161, 206);
            Vector2 shadpos = new Vector2(x, y + 2);
            spriteBatch.DrawString(Resources.bigmenu, text, shadpos, shad);
            spriteBatch.DrawString(Resources.bigmenu, text, new Vector2(x, y), Color.White);
            spriteBatch.End();
        }

    }
}
