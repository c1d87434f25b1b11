/*
 * Drives the player's six-panelled cube. Update reads the controls and turns one key press into a
 * roll lasting 15 / speed frames, which moves the cube two units and turns it 90 degrees. While it
 * rolls, the sides array tracks which panel faces each direction. Each frame, falling, landing,
 * wall sticking, bouncing, hovering and crushing are decided against the shared GameState.objects
 * list, and the panel in the bottom slot picks speed, sounds and effects. Draw builds the panel
 * meshes on its first call, then renders them in an opaque pass and a blended pass plus the HUD.
 * Much of the state is static and shared, GameState.playspec points back at this object, and
 * death() spawns debris, counts down and reloads the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Six_Sided_Sanctuary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Six_Sided_Sanctuary
{
    public class Player : PhysObj
    {
        //Set Value to local
        private Vector3 pos;
        /// <summary>
        /// Backed by the pos field, so Update's direct edits to pos and every read of POS see the
        /// same value.
        /// </summary>
        public override Vector3 POS
        {
            get { return pos; }
            set { pos = value; }
        }
        /// <summary>
        /// The getters ignore the base values, so this object always reports solid and trans as
        /// true, priority as false and height as 2, while the setters still pass values on to the
        /// base.
        /// </summary>
        public override bool solid
        {
            get { return true; }
            set { base.solid = value; }
        }
        public override bool trans
        {
            get { return true; }
            set { base.trans = value; }
        }
        public override bool priority
        {
            get { return false; }
            set { base.priority = value; }
        }

        public override float height
        {
            get
            {
                return 2f;
            }
            set
            {
                base.height = value;
            }
        }
        /// <summary>
        /// Accumulated orientation of the cube. Draw seeds it on first call, and every frame of a
        /// roll multiplies in one more small turn about Vector3.Forward or Vector3.Left.
        /// </summary>
        public static Matrix mat = new Matrix();
        /// <summary>
        /// False until Draw has run its one-time setup for this instance.
        /// </summary>
        private bool set = false;
        /// <summary>
        /// Holds the moving code of the most recently completed roll.
        /// </summary>
        public static byte lastmoved = 0;
        /// <summary>
        /// Degrees turned in the current roll frame: speed * 6, so 6 at speed 1, and fifteen frames
        /// add up to 90.
        /// </summary>
        public static float RotateZ = 0;
        public static float RotateX = 0;
        /// <summary>
        /// Roll in progress: 0 idle, 1 toward -X, 2 toward -Z, 3 toward +Z, 4 toward +X, 5 a velcro
        /// climb that raises Y. Most input and physics in Update run only while it is 0.
        /// </summary>
        public static byte moving = 0;
        /// <summary>
        /// Set to 1, or to 3 on a swift bottom panel, and only changed while idle, so the
        /// end-of-roll test 15 / speed gives 15 or 5 frames and stays fixed through a roll.
        /// </summary>
        public static int speed = 1;
        /// <summary>
        /// Completed rolls, shown on the HUD and zeroed by death().
        /// </summary>
        public static int movecount = 0;
        /// <summary>
        /// Camera yaw in radians, moved 3 degrees per frame while torot is above zero.
        /// </summary>
        public static float rot = 0.0f;
        /// <summary>
        /// Degrees of camera turn still to do. It starts at 45 and drops by 3 per frame, so one
        /// turn takes 15 frames and lands exactly on 0.
        /// </summary>
        private static int torot = 0;
        /// <summary>
        /// Camera octant, 0 to 7, one step per 45-degree turn. Draw wraps 8 to 0 and -1 to 7, and
        /// Update uses it to decide which roll each direction key performs.
        /// </summary>
        public static int rotwrap = 0;
        /// <summary>
        /// Counts direction key presses that reach the input handler, including presses whose roll
        /// is then blocked.
        /// </summary>
        public static int moves = 0;
        /// <summary>
        /// Panel meshes indexed by panel number, not by the direction they face now.
        /// </summary>
        public ManualCube[] cubeToDraw = new ManualCube[6];
        /// <summary>
        /// Maps a direction slot to the panel currently facing it. The slot directions follow the
        /// offsets Draw gives cubeToDraw: 0 +Y, 1 -Y, 2 +Z, 3 -Z, 4 -X, 5 +X. The velcro checks in
        /// Update use the same layout.
        /// </summary>
        public int[] sides = { 0, 1, 2, 3, 4, 5 };
        /// <summary>
        /// Panel properties indexed by panel number; code reads them through sides, as in
        /// panels[sides[1]] for the bottom face.
        /// </summary>
        public PanelData[] panels = { new PanelData(), new PanelData(), new PanelData(), new PanelData(), new PanelData(), new PanelData() };
        /// <summary>
        /// Frames completed in the current roll; the roll ends when this reaches 15 / speed.
        /// </summary>
        int moved = 0;
        /// <summary>
        /// Controls from the last Update, used to act on the leave key only on its first pressed
        /// frame. It is null before the first Update.
        /// </summary>
        ControlState previousState;
        /// <summary>
        /// Cleared by death() so no roll can start while dead.
        /// </summary>
        public static bool gcanmove = true;
        /// <summary>
        /// Counts down the 50 ms pause set after each roll. ispause blocks new rolls and playback
        /// until this drops below zero.
        /// </summary>
        private double intervaltimer = 0;
        private bool ispause = false;
        /// <summary>
        /// Camera height. The look keys keep it within 0 to 25 with gravity down and within -25 to
        /// 0 with gravity up, and resets put it back to 15.
        /// </summary>
        public static int camy = 15;

        /// <summary>
        /// Y is -1 for downward gravity and +1 for upward. It is added to the position when
        /// predicting a fall, and its sign picks slots, directions and camera steps throughout.
        /// </summary>
        public static Vector3 gravity = new Vector3(0f, -1f, 0f);

        /// <summary>
        /// Hover bobbing state: yoffset climbs or sinks by .005 per frame while bobble is set, with
        /// bobup flipping each time bobbletimer runs out.
        /// </summary>
        private bool bobup = true;
        private static bool rotleft;
        private double bobbletimer = 300;
        public bool bobble = false;
        private bool effectplayed = false;
        public float yoffset = 0;

        /// <summary>
        /// frameCounter is bumped by each Draw, and once per second Update copies it into frameRate
        /// for the FPS display.
        /// </summary>
        private int frameRate = 0;
        private int frameCounter = 0;

        private TimeSpan elapsedTime = TimeSpan.Zero;

        public static float yrot = 0;
        /// <summary>
        /// When set, blocks the gravity and force step in Update.
        /// </summary>
        public bool nograv = false;
        public Vector3 start = new Vector3(0, 0, 0);
        /// <summary>
        /// Vertical velocity added to pos each falling frame. It gains .05 * gravity.Y per frame,
        /// and landing, sticking or rolling zero it.
        /// </summary>
        public Vector3 force = new Vector3(0, 0, 0);
        /// <summary>
        /// Set after each roll and cleared on landing. While it is set and the cube is free to
        /// fall, no new roll starts.
        /// </summary>
        private bool skymove = false;

        public static bool candrawmoves = true;
        
        private bool dead = false;
        /// <summary>
        /// Milliseconds from death to reload. It only counts down while dead, and death() reloads
        /// once it is below zero.
        /// </summary>
        private double deathcounter = 1200;

        /// <summary>
        /// Cycles 0 to 3 to rotate between the four variants of each roll sound.
        /// </summary>
        private byte soundcount = 0;
        /// <summary>
        /// Sign of the climb turn for moving code 5. rotzspeed set to ±1 turns about Forward;
        /// otherwise rotxspeed turns about Left.
        /// </summary>
        private int rotxspeed = 0;
        private int rotzspeed = 0;

        /// <summary>
        /// Milliseconds until the next hover particle; reset to 300 after each one.
        /// </summary>
        private double particletimer = 0;

        /// <summary>
        /// Played once, without repeat, the next time music is stopped, then cleared so later stops
        /// pick a random song.
        /// </summary>
        public static Song songintro;
        public static Song song;

        /// <summary>
        /// Level time in milliseconds, advanced by Update, shown on the HUD and zeroed by death().
        /// </summary>
        public static double leveltimer = 0;

        private double takentime = 0;

        private int fallforce = 0;

        /// <summary>
        /// Set while the leave key and B are both released, and cleared when leaving fires, so
        /// holding the key down cannot fire it twice.
        /// </summary>
        public static bool relonchange = false;

        /// <summary>
        /// Animation frame for swift panels, 0 to 12, advanced every 50 ms.
        /// </summary>
        private byte panelanim = 0;
        private double animtimer = 0;

        private double falletimer = 50;

        private bool recordedmove = false;

        /// <summary>
        /// Per-frame moving codes recorded while playback is off. Playback consumes them from the
        /// end of the list.
        /// </summary>
        public static List<byte> moverec = new List<byte>();
        public static bool playback = false;

        /// <summary>
        /// Renders the cube as six panel slabs under the mat rotation and the bobbing offset, then
        /// the HUD and FPS text. The first call also sets up the panels and a burst of particles.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            // Draws the player unlit; effect's nolight is also set for the panel passes below.
            Game1.cubeEffect.LightingEnabled = false;
            frameCounter++;

            // One-time setup for this instance. It registers the object as GameState.playspec and
            // resets movement, panels and the slot mapping to identity.
            if (!set)
            {
                GameState.playspec = this;
                
                gcanmove = true;
                moving = 0;
                panels = new PanelData[6] { new PanelData(), new PanelData(), new PanelData(), new PanelData(), new PanelData(), new PanelData() };
                sides = new int[6] { 0, 1, 2, 3, 4, 5 };

                // Seeds mat from whatever RotateZ and RotateX hold: RotateZ degrees about Forward
                // combined with RotateX degrees about Left.
                Quaternion pitch = Quaternion.CreateFromAxisAngle(Vector3.Forward, MathHelper.ToRadians(RotateZ));
                Quaternion yaw = Quaternion.CreateFromAxisAngle(Vector3.Left, MathHelper.ToRadians(RotateX));

                mat = Matrix.CreateFromQuaternion(pitch * yaw);

                set = true;

                // Each panel is a slab .9 wide in two axes and flat in the third, offset .9 from
                // the centre: panel 0 at +Y, 1 at -Y, 2 at +Z, 3 at -Z, 4 at -X, 5 at +X.
                cubeToDraw[0] = new ManualCube(new Vector3(.9f, 0, .9f), new Vector3(0, .9f, 0));
                cubeToDraw[0].sides = new float[6, 6];
                cubeToDraw[1] = new ManualCube(new Vector3(.9f, 0, .9f), new Vector3(0, -.9f, 0));
                cubeToDraw[1].sides = new float[6, 6];
                cubeToDraw[2] = new ManualCube(new Vector3(.9f, .9f, 0), new Vector3(0, 0, .9f));
                cubeToDraw[2].sides = new float[6, 6];
                cubeToDraw[3] = new ManualCube(new Vector3(.9f, .9f, 0), new Vector3(0, 0, -.9f));
                cubeToDraw[3].sides = new float[6, 6];
                cubeToDraw[4] = new ManualCube(new Vector3(0, .9f, .9f), new Vector3(-.9f, 0, 0));
                cubeToDraw[4].sides = new float[6, 6];
                cubeToDraw[5] = new ManualCube(new Vector3(0, .9f, .9f), new Vector3(.9f, 0, 0));
                cubeToDraw[5].sides = new float[6, 6];
                // Zeroes the first tile value of every face of every panel; the second column
                // keeps its default of 0.
                for (int i = 0; i < 6; i++)
                    for (int j = 0; j < 6; j++)
                        cubeToDraw[i].sides[j, 0] = 0;

                Random random = new Random();
                // Forty particles start around the cube. random.Next(-2, 2) yields -2 to 1, so
                // each axis offset is -6, -3, 0 or 3 units, and angle is the negated offset,
                // pointing from each spawn point back toward pos.
                for (int i = 0; i < 40; i++)
                {
                    float xfirewobble = random.Next(-2, 2) * .1f;
                    float yfirewobble = random.Next(-2, 2) * .1f;
                    float zfirewobble = random.Next(-2, 2) * .1f;
                    Vector3 fireloc = pos;
                    fireloc.X += xfirewobble * 30;
                    fireloc.Y += yfirewobble * 30;
                    fireloc.Z += zfirewobble * 30;
                    xfirewobble *= -1;
                    yfirewobble *= -1;
                    zfirewobble *= -1;

                    GameState.objects.Add(new Particle()
                    {
                        texture = 0,
                        texturey = 2,
                        size = new Vector3(.1f, .1f, .1f),
                        lifespan = 450,
                        POS = fireloc,
                        angle = new Vector3(xfirewobble, yfirewobble, zfirewobble),
                    });
                }
            }
            // The bob offset only moves the drawn position; collision and movement keep using pos.
            Vector3 drawpos = pos;
            drawpos.Y += yoffset;

            int[] tempsides;

            // Saved here and restored at the end, so later drawing is not left with this method's
            // depth settings.
            DepthStencilState oldDepthStencilState = graphicsDevice.DepthStencilState;

            DepthStencilState dss = new DepthStencilState();
            dss.DepthBufferEnable = false;
            graphicsDevice.DepthStencilState = dss;
            graphicsDevice.BlendState = BlendState.Opaque;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;

            // World transform is the accumulated rotation first, then the translation to the drawn
            // position.
            Resources.ambeffect.Parameters["World"].SetValue(mat * Matrix.CreateTranslation(drawpos));
            foreach (EffectPass ep in Resources.ambeffect.CurrentTechnique.Passes)
            {
                ep.Apply();
            }

            tempsides = new int[6];

            // Keeps rotwrap within 0 to 7 after the camera turn keys step it past either end.
            if (rotwrap == 8) rotwrap = 0;
            if (rotwrap == -1) rotwrap = 7;

            List<ManualCube> facingzero = new List<ManualCube>();
            List<ManualCube> sortedbydist = new List<ManualCube>();

            sortedbydist = cubeToDraw.ToList();

            // For each panel, camdist is its world distance to the camera times 100000, cut to an
            // int, which keeps about five decimal places for the sort.
            foreach (ManualCube cube in sortedbydist)
            {
                var testCube = cube;
                Vector3 pos = Vector3.Transform(testCube.Position, mat * Matrix.CreateTranslation(drawpos));
                testCube.camdist = (int)(Vector3.Distance(GameState.CameraPosition, pos) * 100000);

                // Panels whose first face carries one of these three tile pairs go into the opaque
                // first pass; every other panel is drawn in the blended second pass.
                if (testCube.sides[0, 0] == 0 && testCube.sides[0, 1] == 0
                    || testCube.sides[0, 0] == 1 && testCube.sides[0, 1] == 3
                    || testCube.sides[0, 0] == 3 && testCube.sides[0, 1] == 3)
                    facingzero.Add(testCube);
            }

            // Orders panels by ManualCube's own comparison; the second pass reverses the list, so
            // the two passes walk it in opposite orders.
            sortedbydist.Sort();
            // While dead the cube and HUD are skipped, leaving only the debris particles; the FPS
            // text below still draws.
            if (!dead)
            {
                effect.Parameters["nolight"].SetValue(true);
                Resources.ambeffect.Parameters["LightingDirection"].SetValue(GameState.SunLightingDirection);
                graphicsDevice.DepthStencilState = new DepthStencilState() { DepthBufferEnable = true, DepthBufferWriteEnable = true };
                graphicsDevice.BlendState = BlendState.Opaque;
                graphicsDevice.RasterizerState = RasterizerState.CullNone;
                graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;

                bool queuepass = false;

            

                // Runs at most twice: first with depth writes, opaque blending and no culling,
                // then with depth writes off, alpha blending and back-face culling.
                while (true)
                {
                    foreach (var sorted in sortedbydist)
                    {
                        var coob = sorted;
                        // The first pass draws only facingzero panels and the second only the
                        // others, so each panel is drawn once.
                        if ((facingzero.Contains(coob) && queuepass == false) || ((!facingzero.Contains(coob) && queuepass == true)))
                        {
                            bool setoff = false;
                            // Tile pair (4, 3) marks a swift panel. For this draw it switches to
                            // the swift texture, sets every face to the current panelanim frame,
                            // and clears isConstructed so the mesh is rebuilt with the new tiles.
                            if (coob.sides[0, 0] == 4 && coob.sides[0, 1] == 3)
                            {
                                Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.swiftPanel);
                                Game1.cubeEffect.Texture = Resources.swiftPanel;
                                coob.sides[0, 0] = panelanim;
                                coob.sides[0, 1] = 0;
                                coob.sides[1, 0] = panelanim;
                                coob.sides[1, 1] = 0;
                                coob.sides[2, 0] = panelanim;
                                coob.sides[2, 1] = 0;
                                coob.sides[3, 0] = panelanim;
                                coob.sides[3, 1] = 0;
                                coob.sides[4, 0] = panelanim;
                                coob.sides[4, 1] = 0;
                                coob.sides[5, 0] = panelanim;
                                coob.sides[5, 1] = 0;
                                coob.isConstructed = false;
                                setoff = true;
                            }

                            foreach (EffectPass ep in effect.CurrentTechnique.Passes)
                            {
                                ep.Apply();
                            }
                            coob.RenderToDevice(graphicsDevice);
                            
                            // Only face 0 gets its marker pair back, because that pair is what the
                            // check above looks for on the next frame; the texture goes back to
                            // the ordinary cube texture.
                            if (setoff)
                            {
                                coob.sides[0, 0] = 4;
                                coob.sides[0, 1] = 3;
                                Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
                                Game1.cubeEffect.Texture = Resources.cubeTexture;
                            }
                        }
                    }

                    // After the opaque pass, switches the device to blended settings and flips the
                    // order before the second pass.
                    if (queuepass == false)
                    {
                        queuepass = true;
                        graphicsDevice.DepthStencilState = new DepthStencilState() { DepthBufferEnable = true, DepthBufferWriteEnable = false };
                        graphicsDevice.BlendState = BlendState.AlphaBlend;
                        graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                        sortedbydist.Reverse();
                    }
                    else
                        break;
                }

                effect.Parameters["nolight"].SetValue(false);


                //draw hud
                int atmin = 0;
                int atsec = 0;
                // Splits milliseconds without zero padding: 125678 ms gives 125 s and 678 ms, then
                // 2 min and 5 s, shown as 2:5:678.
                int atmill = (int)leveltimer;
                atsec = atmill / 1000;
                atmill %= 1000;
                atmin = atsec / 60;
                atsec %= 60;

                // The HUD needs the option at index 1 and candrawmoves, and is hidden on levels
                // 17, 28 and 29.
                if (Options.selected[1] == true && candrawmoves == true && GameState.currentlevel != 17 && GameState.currentlevel != 28 && GameState.currentlevel != 29)
                {
                    GameState.drawstring2d("Moves: " + movecount, this, spriteBatch, graphicsDevice);
                    GameState.drawstring2d("\nTime: " + atmin + ":" + atsec + ":" + atmill, this, spriteBatch, graphicsDevice);
                }
            }
            
            // The option at index 3 shows the frame rate counted over the last full second.
            if (Options.selected[3] == true)
            {
                
                    spriteBatch.Begin();
                    GameState.drawstring(frameRate.ToString(), new Vector2(0, 0), spriteBatch);
                    spriteBatch.End();
                
            }
            // Puts back culling and the depth state saved at the start.
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.DepthStencilState = oldDepthStencilState;
        }

        

        /// <summary>
        /// Runs one frame of the player: recording and playback, timers, music, death checks,
        /// collision and gravity, roll sounds, input, roll animation and camera turns. This order
        /// matters, because flags such as bobble, effectplayed and skymove carry from one part, or
        /// one frame, to the next.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // A value is recorded on every frame of a roll. When the cube settles, one 0 is
            // appended a frame later as a separator: recordedmove stays true on the first idle
            // frame, so only the next idle frame sees a nonzero last entry and adds it.
            if (playback == false)
            {
                if ((recordedmove == false && moverec.Count > 0 && moverec[moverec.Count - 1] != 0) || moving != 0)
                {
                    moverec.Add(moving);
                    recordedmove = true;
                }

                if (moving == 0)
                {
                    recordedmove = false;
                }
            }

            // When idle and not paused, the last recorded entry becomes the next moving code and
            // is removed, so entries are consumed newest first. A popped 0 simply leaves the cube
            // idle.
            if (playback == true && moving == 0 && moverec.Count > 0 && !ispause)
            {
                moving = moverec.Last();

                moverec.RemoveAt(moverec.Count - 1);
            }

            // Re-registers every frame, so GameState.playspec always points at the player being
            // updated.
            GameState.playspec = this;

            // The timers only advance when a GameTime is supplied; a null gameTime leaves them
            // unchanged.
            if (gameTime != null)
            {
                falletimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                leveltimer += gameTime.ElapsedGameTime.TotalMilliseconds;
                animtimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                // Advances the swift panel frame every 50 ms, cycling through 13 frames, 0 to 12.
                if (animtimer <= 0)
                {
                    animtimer = 50;
                    panelanim++;
                    if (panelanim > 12) panelanim = 0;
                }
            }

            bool removemesh = false;

            //panel updates
            if (panels[sides[1]].fire && moving == 0)
            {
                // A fire panel on the bottom slot burns away once the cube is idle: its data is
                // reset and the mesh tiles are cleared and rebuilt.
                panels[sides[1]] = new PanelData();
                for (int i = 0; i < 6; i++)
                {
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 0] = 0;
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 1] = 0;
                }
                GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].isConstructed = false;
            }

            // Every music choice below requires the option at index 4 and runs once per
            // transition, because each sets TransitionHandler.changedaftertrans. Setting intrans
            // keeps the fallback player below from queueing another song.
            bool intrans = false;
            if (GameState.currentlevel == 17 && Options.selected[4] == true && Options.selected[8] == false && TransitionHandler.changedaftertrans == false && !GameState.editing)
            {
                intrans = true;
                MediaPlayer.Play(Resources.overworld);
                MediaPlayer.IsRepeating = true;
                TransitionHandler.changedaftertrans = true;
            }
            // Level 28 always stops the music, every frame, and blocks the fallback.
            if (GameState.currentlevel == 28)
            {
                intrans = true;
                MediaPlayer.Stop();
            }
            // On these levels a new song is chosen and started here, so the player below does not
            // find the media stopped and put a grassy song in its place.
            if ((GameState.currentlevel == 18 || GameState.currentlevel == 32 || GameState.currentlevel == 27 || GameState.currentlevel == 25 || GameState.currentlevel == 24 || GameState.currentlevel == 23 || GameState.currentlevel == 22 || GameState.currentlevel == 31) && Options.selected[4] == true && TransitionHandler.changedaftertrans == false && !GameState.editing)
            {
                intrans = true;
                Random r = new Random();
                int rand = r.Next(0, 4);
                if (rand == 0) song = Resources.metasong1;
                if (rand == 1) song = Resources.metasong2;
                if (rand == 2) song = Resources.citysong1;
                if (rand == 3) song = Resources.citysong2;
                MediaPlayer.Play(song);
                MediaPlayer.IsRepeating = true;
                TransitionHandler.changedaftertrans = true;
            }
            // Levels 29 and 30 play the temple song on repeat.
            if ((GameState.currentlevel == 29 || GameState.currentlevel == 30) && Options.selected[4] == true && TransitionHandler.changedaftertrans == false && !GameState.editing)
            {
                intrans = true;
                song = Resources.templesong;
                MediaPlayer.Play(song);
                MediaPlayer.IsRepeating = true;
                TransitionHandler.changedaftertrans = true;
            }
            // When music is on, nothing else chose a song and the player has stopped, songintro
            // plays once if set; otherwise one of six grassy songs is picked at random and
            // repeated.
            if (intrans == false && Options.selected[4] == true && MediaPlayer.State == MediaState.Stopped && !GameState.editing)
            {
                if (songintro != null)
                {
                    MediaPlayer.Play(songintro);
                    songintro = null;
                    MediaPlayer.IsRepeating = false;
                }
                else
                {
                    Random r = new Random();
                    int rand = r.Next(0, 6);
                    if (rand == 0) song = Resources.grassysong1;
                    if (rand == 1) song = Resources.grassysong2;
                    if (rand == 2) song = Resources.grassysong3;
                    if (rand == 3) song = Resources.grassysong4;
                    if (rand == 4) song = Resources.grassysong5;
                    if (rand == 5) song = Resources.grassysong6;
                    MediaPlayer.Play(song);
                    MediaPlayer.IsRepeating = true;
                }
                
            }

            // Once dead, death() runs every frame so it can reload after deathcounter runs out.
            if (dead) death();

            // The audio listener follows the cube's real position, not the bobbing draw position.
            Resources.listener.Position = POS;

            // Leaving the level's vertical range by more than 15 units either way kills the cube.
            if (pos.Y < GameState.bottom - 15|| pos.Y > GameState.top + 15)
                death();

            if (gameTime != null)
            {
                // Subtracting a second, rather than zeroing, keeps leftover time, so the frame
                // rate stays measured over whole seconds.
                elapsedTime += gameTime.ElapsedGameTime;
                takentime += gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }

            // ispause, set after each roll, ends once intervaltimer drops below zero.
            if (gameTime != null)
                intervaltimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if (dead && gameTime != null)
                deathcounter -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if (intervaltimer < 0)
                ispause = false;

            // bobble still holds the value set by the hover check later in the previous Update,
            // because it is read here before being cleared and set again.
            if (bobble)
            {
                if (gameTime != null)
                    bobbletimer -= gameTime.ElapsedGameTime.TotalMilliseconds;

                if (bobbletimer <= 0)
                {
                    bobup = !bobup;
                    bobbletimer = 300 * 2;
                }

                if (bobup)
                {
                    yoffset += .005f;
                }
                else
                {
                    yoffset -= .005f;
                }
            }
            else
                yoffset = .1f;

            // Cleared each frame; the antigravity check below sets it again while the cube hovers.
            bobble = false;

            // Reads the current controls once and uses them for all of this frame's checks.
            ControlState currentState = new ControlState();
            currentState.getstate();

            // Starts true and is cleared by sticking, landing, rolling or hovering; whatever
            // remains decides whether gravity moves the cube.
            bool cangrav = true;

            // Any match in this loop ends it with break, so only the first velcro stick or landing
            // found in list order takes effect.
            for (int i = 0; i < GameState.objects.Count; i++)
            {
                // Predicted position after one more gravity step plus the current force.
                Vector3 txfinal = pos + gravity + force;

                // 2-by-2 footprints in the X-Z plane from truncated coordinates. Tiles two units
                // apart only touch at an edge and do not intersect, so only a shared column
                // counts.
                Rectangle drect = new Rectangle((int)GameState.objects[i].POS.X, (int)GameState.objects[i].POS.Z, 2, 2);
                Rectangle sprec = new Rectangle((int)txfinal.X, (int)txfinal.Z, 2, 2);

                // Velcro faces hold the cube against a solid neighbour on that side. The neighbour
                // must sit exactly two units away at the rounded height. Example: the cube at (4,
                // 5.7, 6) with a velcro -X face sticks to a block at (2, 6, 6), snapping Y to 6
                // and zeroing force.
                if (moving == 0)
                {
                    if (panels[sides[4]].velcro && GameState.objects[i].solid)
                    {
                        Vector3 side = pos;
                        side.X -= 2;
                        side.Y = (float)Math.Round(side.Y);
                        if (side == GameState.objects[i].POS)
                        {
                            cangrav = false;
                            pos.Y = side.Y;
                            force = Vector3.Zero;
                            break;
                        }
                    }
                    if (panels[sides[2]].velcro && GameState.objects[i].solid)
                    {
                        Vector3 side = pos;
                        side.Z += 2;
                        side.Y = (float)Math.Round(side.Y);
                        if (side == GameState.objects[i].POS)
                        {
                            cangrav = false;
                            pos.Y = side.Y;
                            force = Vector3.Zero;
                            break;
                        }
                    }
                    if (panels[sides[5]].velcro && GameState.objects[i].solid)
                    {
                        Vector3 side = pos;
                        side.X += 2;
                        side.Y = (float)Math.Round(side.Y);
                        if (side == GameState.objects[i].POS)
                        {
                            cangrav = false;
                            force = Vector3.Zero;
                            pos.Y = side.Y;
                            break;
                        }
                    }
                    if (panels[sides[3]].velcro && GameState.objects[i].solid)
                    {
                        Vector3 side = pos;
                        side.Z -= 2;
                        side.Y = (float)Math.Round(side.Y);
                        if (side == GameState.objects[i].POS)
                        {
                            cangrav = false;
                            force = Vector3.Zero;
                            pos.Y = side.Y;
                            break;
                        }
                    }
                }
                //physical
                if (moving == 0 && GameState.objects[i] != this && GameState.objects[i].solid && drect.Intersects(sprec) && ((gravity.Y < 0 && GameState.objects[i].POS.Y + GameState.objects[i].height > txfinal.Y && GameState.objects[i].POS.Y < txfinal.Y) ||
                    (gravity.Y > 0 && GameState.objects[i].POS.Y - GameState.objects[i].height <= txfinal.Y && GameState.objects[i].POS.Y >= txfinal.Y)))
                {
                    // Rests the cube two units above a block below it, or two below with gravity
                    // up. Example with gravity down, no force and a block of height 2 at Y 4: the
                    // cube at Y 6.5 predicts 5.5, which lies between 4 and 6, so Y becomes 6.
                    pos.Y = (float)Math.Round(GameState.objects[i].POS.Y - (gravity.Y * 2));
                    force = Vector3.Zero;
                    cangrav = false;
                    if (moving == 0)
                        GameState.objects[i].abovecollide(this);
                    skymove = false;
                    removemesh = true;
                    break;
                }
            }

            // Plays the roll sounds once on the first Update after a roll completes; effectplayed
            // is cleared at the end of each roll. soundmod, taken from the block below at that
            // moment, adds a surface sound.
            if (effectplayed == false)
            {
                if (speed == 3)
                {
                    Random n = new Random();
                    int multi = n.Next(0, 3);
                    if (multi == 0) Resources.WoodSpeedRoll1.Play();
                    if (multi == 1) Resources.WoodSpeedRoll2.Play();
                    if (multi == 2) Resources.WoodSpeedRoll3.Play();
                }
                if (soundmod == 1)
                {
                    Random n = new Random();
                    int multi = n.Next(0, 4);
                    if (multi == 0) Resources.WaterRoll1.Play();
                    if (multi == 1) Resources.WaterRoll2.Play();
                    if (multi == 2) Resources.WaterRoll3.Play();
                    if (multi == 3) Resources.WaterRoll4.Play();
                }

                if (soundmod == 2)
                {
                    Random n = new Random();
                    int multi = n.Next(0, 4);
                    if (multi == 0) Resources.GrassRoll1.Play();
                    if (multi == 1) Resources.GrassRoll2.Play();
                    if (multi == 2) Resources.GrassRoll3.Play();
                    if (multi == 3) Resources.GrassRoll4.Play();
                }

                if (soundmod == 3)
                {
                    Random n = new Random();
                    int multi = n.Next(0, 4);
                    if (multi == 0) Resources.ConcreteRoll1.Play();
                    if (multi == 1) Resources.ConcreteRoll2.Play();
                    if (multi == 2) Resources.ConcreteRoll3.Play();
                    if (multi == 3) Resources.ConcreteRoll4.Play();
                }

                bool played = false;

                // The bottom panel's type picks the main roll sound, with soundcount choosing the
                // variant; a plain panel falls through to the empty roll sound.
                if (panels[sides[1]].solid || soundmod == 4)
                {
                    if (soundcount == 0) Resources.WoodGroundRoll1.Play();
                    if (soundcount == 1) Resources.WoodGroundRoll2.Play();
                    if (soundcount == 2) Resources.WoodGroundRoll3.Play();
                    if (soundcount == 3) Resources.WoodGroundRoll4.Play();
                    played = true;
                }
                if (panels[sides[1]].velcro)
                {
                    if (soundcount == 0) Resources.VelcroRoll1.Play();
                    if (soundcount == 1) Resources.VelcroRoll2.Play();
                    if (soundcount == 2) Resources.VelcroRoll3.Play();
                    if (soundcount == 3) Resources.VelcroRoll2.Play();
                    played = true;
                }
                if (panels[sides[1]].antigrav)
                {
                    if (!cangrav)
                    {
                        if (soundcount == 0) Resources.AntiGravGroundRoll1.Play();
                        if (soundcount == 1) Resources.AntiGravGroundRoll2.Play();
                        if (soundcount == 2) Resources.AntiGravGroundRoll3.Play();
                        if (soundcount == 3) Resources.AntiGravGroundRoll4.Play();
                    }
                    else
                    {
                        if (soundcount == 0) Resources.AntiGravAirRoll1.Play();
                        if (soundcount == 1 || soundcount == 3) Resources.AntiGravAirRoll2.Play();
                        if (soundcount == 2) Resources.AntiGravAirRoll3.Play();
                    }
                    played = true;
                }
                if (!played)
                {
                    if (soundcount == 0) Resources.EmptyRoll1.Play();
                    if (soundcount == 1) Resources.EmptyRoll2.Play();
                    if (soundcount == 2) Resources.EmptyRoll3.Play();
                    if (soundcount == 3) Resources.EmptyRoll4.Play();
                }

                // Advances the variant 0, 1, 2, 3, 0 and clears soundmod, so the surface sound is
                // tied to the roll that set it.
                soundcount++;

                if (soundcount == 4) soundcount = 0;
                soundmod = 0;
                effectplayed = true;
            }


            
            // Every object at exactly the cube's grid position gets collide with this player.
            for (int i = 0; i < GameState.objects.Count; i++)
            {
                if (GameState.objects[i].POS == pos)
                {
                    GameState.objects[i].collide(this);
                }
            }

            // orgcangrav remembers whether the cube was free to fall before the hover and roll
            // overrides below.
            bool orgcangrav = cangrav;
            if (moving != 0) cangrav = false;

            // Not falling, or mid-roll, while another solid object shares the exact same position
            // kills the cube.
            if (!cangrav)
            {
                
                for (int i = 0; i < GameState.objects.Count; i++)
                {
                    if (GameState.objects[i].POS ==pos && GameState.objects[i] != this && GameState.objects[i].solid && !cangrav)
                        death();
                }
            }

            // An antigravity panel facing the gravity direction stops falling. If the cube would
            // otherwise have fallen, it bobs and drops a flat shrinking particle one unit toward
            // gravity every 300 ms.
            if (((gravity.Y < 0 && panels[sides[1]].antigrav) || (gravity.Y > 0 && panels[sides[0]].antigrav)))
            {
                if (orgcangrav)
                {
                    bobble = true;
                    particletimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (particletimer <= 0)
                    {
                        Vector3 pARpos = pos;
                        pARpos.Y += gravity.Y;

                        GameState.objects.Add(new Particle()
                        {
                            lifespan = 900000,
                            size = new Vector3(1, .00001f, 1),
                            texture = 3,
                            texturey = 0,
                            shrink = new Vector3(.01f, 0, .01f),
                            POS = pARpos,
                            angle = new Vector3(0, .05f * gravity.Y, 0),
                        });
                        particletimer = 300;
                    }
                }
                cangrav = false;
            }

            // Speed is only chosen while idle, so a roll never changes speed halfway.
            if (moving == 0)
            {
                speed = 1;
                if (panels[sides[1]].swift)
                    speed = 3;
            }

            // Bounces only on the frame of a landing on a bounce panel with nothing two units
            // overhead. With no collision in between, force .55 falling by .05 per frame lifts the
            // cube about 3.3 units over eleven frames before it turns back.
            if (removemesh == true && moving == 0 && cangrav == false && panels[sides[1]].bounce)
            {
                bool bouncehover = true;
                Vector3 bouncehoveronpos = POS;
                bouncehoveronpos.Y -= 2 * gravity.Y;
                foreach (PhysObj po in GameState.objects)
                    if (po.POS == bouncehoveronpos)
                    {
                        bouncehover = false;
                        break;
                    }
                if (bouncehover)
                {
                    Random random = new Random();
                    int bouncerand = random.Next(0, 3);
                    if (bouncerand == 0) Resources.BounceRoll1.Play();
                    if (bouncerand == 1) Resources.BounceRoll2.Play();
                    if (bouncerand == 2) Resources.BounceRoll3.Play();
                    force = new Vector3(0, .55f, 0);
                }
            }

            // Gravity step: runs while free to fall or while force is nonzero, never during a
            // roll.
            if ((cangrav == true || force != new Vector3(0, 0, 0)) && !nograv && moving == 0)
            {
                pos += force;
                force.Y += 0.05f * gravity.Y;
                falletimer = 25;
            }

            // Rolling needs the cube to be resting, or to not have just finished a roll, plus
            // idle, unpaused and gcanmove.
            if (cangrav == false || skymove == false)
            {
                if (moving == 0 && !ispause && gcanmove)
                {
                    // Snapshot of the slots before the move, so the move methods read old
                    // positions while they overwrite sides.
                    int[] tsides = new int[6] { sides[0], sides[1], sides[2], sides[3], sides[4], sides[5] };
                    // The key's world direction depends on the camera octant, each direction
                    // covering two octants. Gravity up shifts and mirrors the table: with gravity
                    // down and rotwrap 0 or 7 left rolls toward -X, and with rotwrap 1 or 2 it
                    // rolls toward -Z.
                    if (currentState.keypressed(Options.controlkeys[2]) || currentState.keypressed(Buttons.DPadLeft))
                    {
                        moves++;
                        if (gravity.Y > 0 && (rotwrap == 5 || rotwrap == 4) || gravity.Y < 0 && (rotwrap == 0 || rotwrap == 7)) moveleft(tsides);
                        if (gravity.Y > 0 && (rotwrap == 7 || rotwrap == 6) || gravity.Y < 0 && (rotwrap == 2 || rotwrap == 1)) moveup(tsides);
                        if (gravity.Y > 0 && (rotwrap == 1 || rotwrap == 0) || gravity.Y < 0 && (rotwrap == 4 || rotwrap == 3)) moveright(tsides);
                        if (gravity.Y > 0 && (rotwrap == 3 || rotwrap == 2) || gravity.Y < 0 && (rotwrap == 6 || rotwrap == 5)) movedown(tsides);
                    }
                    // Re-checking moving lets at most one key start a roll per frame, checked in
                    // the order left, up, down, right.
                    if (moving == 0 && (currentState.keypressed(Options.controlkeys[1]) || currentState.keypressed(Buttons.DPadUp)))
                    {
                        moves++;
                        if (gravity.Y > 0 && (rotwrap == 1 || rotwrap == 0) || gravity.Y < 0 && (rotwrap == 0 || rotwrap == 7)) moveup(tsides);
                        if (gravity.Y > 0 && (rotwrap == 3 || rotwrap == 2) || gravity.Y < 0 && (rotwrap == 2 || rotwrap == 1)) moveright(tsides);
                        if (gravity.Y > 0 && (rotwrap == 5 || rotwrap == 4) || gravity.Y < 0 && (rotwrap == 4 || rotwrap == 3)) movedown(tsides);
                        if (gravity.Y > 0 && (rotwrap == 7 || rotwrap == 6) || gravity.Y < 0 && (rotwrap == 6 || rotwrap == 5)) moveleft(tsides);
                    }
                    if (moving == 0 && (currentState.keypressed(Options.controlkeys[0]) || currentState.keypressed(Buttons.DPadDown)))
                    {
                        moves++;
                        if (gravity.Y > 0 && (rotwrap == 1 || rotwrap == 0) || gravity.Y < 0 && (rotwrap == 0 || rotwrap == 7)) movedown(tsides);
                        if (gravity.Y > 0 && (rotwrap == 3 || rotwrap == 2) || gravity.Y < 0 && (rotwrap == 2 || rotwrap == 1)) moveleft(tsides);
                        if (gravity.Y > 0 && (rotwrap == 5 || rotwrap == 4) || gravity.Y < 0 && (rotwrap == 4 || rotwrap == 3)) moveup(tsides);
                        if (gravity.Y > 0 && (rotwrap == 7 || rotwrap == 6) || gravity.Y < 0 && (rotwrap == 6 || rotwrap == 5)) moveright(tsides);
                    }
                    if (moving == 0 && (currentState.keypressed(Options.controlkeys[3]) || currentState.keypressed(Buttons.DPadRight)))
                    {
                        moves++;
                        if (gravity.Y > 0 && (rotwrap == 5 || rotwrap == 4) || gravity.Y < 0 && (rotwrap == 0 || rotwrap == 7)) moveright(tsides);
                        if (gravity.Y > 0 && (rotwrap == 7 || rotwrap == 6) || gravity.Y < 0 && (rotwrap == 2 || rotwrap == 1)) movedown(tsides);
                        if (gravity.Y > 0 && (rotwrap == 1 || rotwrap == 0) || gravity.Y < 0 && (rotwrap == 4 || rotwrap == 3)) moveleft(tsides);
                        if (gravity.Y > 0 && (rotwrap == 3 || rotwrap == 2) || gravity.Y < 0 && (rotwrap == 6 || rotwrap == 5)) moveup(tsides);
                        
                    }
                }
            }
            // The turn keys step rotwrap and start a 45-degree turn only when no turn is running
            // and GameState.fc is not in the object list; gravity up flips the direction.
            if ((currentState.keypressed(Options.controlkeys[7]) || currentState.keypressed(Buttons.RightThumbstickRight)) && torot == 0)
            {
                if (!GameState.objects.Contains(GameState.fc))
                {
                    if (gravity.Y < 0)
                    {
                        rotleft = false;
                        torot = 45;
                        rotwrap--;
                    }
                    else
                    {
                        rotleft = true;
                        torot = 45;
                        rotwrap++;
                    }
                }
            }

                if ((currentState.keypressed(Options.controlkeys[6]) || currentState.keypressed(Buttons.RightThumbstickLeft)) && torot == 0)
                {
                    if (!GameState.objects.Contains(GameState.fc))
                    {
                        if (gravity.Y < 0)
                        {
                            rotleft = true;
                            torot = 45;
                            rotwrap++;
                        }
                        else
                        {
                            rotleft = false;
                            torot = 45;
                            rotwrap--;
                        }
                    }
                }

                // This look key raises camy toward 25 with gravity down, or lowers it toward -25
                // with gravity up.
                if (currentState.keypressed(Options.controlkeys[5]) || currentState.keypressed(Buttons.RightThumbstickDown))
                {
                    if (gravity.Y > 0)
                    {
                        if (camy > -25) camy--;
                    } 
                    else
                    {
                        if (camy < 25) camy++;
                    }
                }

                if (!currentState.keypressed(Options.controlkeys[9]) && !currentState.keypressed(Buttons.B))
                {
                    relonchange = true;
                }

                // The key fires on its first pressed frame (B on any pressed frame) while no
                // transition runs and the key was released since the last time. It resets gravity,
                // camera and rotation before leaving.
                if ((currentState.keypressed(Options.controlkeys[9]) && (previousState == null || !previousState.keypressed(Options.controlkeys[9])) || currentState.keypressed(Buttons.B)) && !TransitionHandler.transitioning && relonchange)
                {
                    relonchange = false;
                    gcanmove = true;
                    camy = 15;
                    gravity = new Vector3(0f, -1f, 0f);
                    GameState.CameraUp = Vector3.Up;
                    RotateX = 0;
                    RotateZ = 0;
                    mat = new Matrix();
                    // On these levels leaving starts a transition to scene 0 instead of a level
                    // change.
                    if (GameState.currentlevel == 28 || GameState.currentlevel == 33 || GameState.currentlevel == 17)
                    {
                        TransitionHandler.transitioning = true;
                        TransitionHandler.scenetoload = 0;
                    }
                    else
                    {
                        GameState.currentlevel = 17;
                        if (GameState.currentlevel == 27 || GameState.currentlevel == 25 || GameState.currentlevel == 24 || GameState.currentlevel == 23 || GameState.currentlevel == 22 || GameState.currentlevel == 31)
                        {
                            GameState.currentlevel = 28;
                        }
                        else if (GameState.currentlevel == 30)
                        {
                            GameState.currentlevel = 33;
                        }
                        else
                        {
                            GameState.currentlevel = 17;
                        }

                        // Asks GameState for a level change. The number that takes effect is
                        // GameState.owlevel whenever it differs from the value set above.
                        GameState.changelevel = true;
                        GameState.leavelevel = true;
                        if (GameState.currentlevel != GameState.owlevel)
                            GameState.currentlevel = GameState.owlevel;
                        // Stops the sounds in the Default audio category at once, so nothing plays
                        // on after leaving.
                        AudioCategory ac = Game1.engine.GetCategory("Default");
                        ac.Stop(AudioStopOptions.Immediate);
                    }
                }

                // Restart key: kills the cube at once, and force.Y is set to 10 after death()
                // runs.
                if (currentState.keypressed(Options.controlkeys[10]) || currentState.keypressed(Buttons.Y))
                {
                    death();
                    force.Y = 10;
                }

                // The other look key moves camy back toward 0 from either side.
                if (currentState.keypressed(Options.controlkeys[4]) || currentState.keypressed(Buttons.RightThumbstickUp))
                {
                    if (gravity.Y > 0)
                    {
                        if (camy < 0) camy++;
                    }
                    else
                    {
                        if (camy > 0) camy--;
                    }
                }

                // No vertical force builds up during a roll.
                if (moving != 0) force.Y = 0;

                //DRAW AND MOVE

                int cam = 1;

                // With the camera flipped upside down, every roll turns the opposite way.
                if (GameState.CameraUp == -Vector3.Up)
                    cam = -1;

                // Each roll frame moves .1333333 * speed and turns speed * 6 degrees. At speed 1,
                // 15 frames give about 2 units and 90 degrees; at speed 3, 5 frames of .4 units
                // and 18 degrees give the same.
                if (moving == 1)
                {
                    pos.X -= .1333333f * speed;
                    
                    RotateZ = -(speed * 6) * cam;
                    mat = mat * Matrix.CreateFromQuaternion(Quaternion.CreateFromAxisAngle(Vector3.Forward, MathHelper.ToRadians(RotateZ)));
                    moved++;
                }
                if (moving == 2)
                {
                    pos.Z -= .1333333f * speed;
                    RotateX = speed * 6 * cam;
                    mat = mat * Matrix.CreateFromQuaternion(Quaternion.CreateFromAxisAngle(Vector3.Left, MathHelper.ToRadians(RotateX)));
                    moved++;
                }
                if (moving == 3)
                {
                    pos.Z += .1333333f * speed;
                    RotateX = -(speed * 6) * cam;
                    mat = mat * Matrix.CreateFromQuaternion(Quaternion.CreateFromAxisAngle(Vector3.Left, MathHelper.ToRadians(RotateX)));
                    moved++;
                }
                if (moving == 4)
                {
                    pos.X += .1333333f * speed;
                    RotateZ = speed * 6 * cam;
                    mat = mat * Matrix.CreateFromQuaternion(Quaternion.CreateFromAxisAngle(Vector3.Forward, MathHelper.ToRadians(RotateZ)));
                    moved++;
                }
                //Tilt
                if (moving == 5)
                {
                    // A climb is cancelled when an object sits two units overhead, against
                    // gravity. Otherwise Y rises a step per frame while the cube turns about
                    // Forward or Left, depending on rotzspeed.
                    Vector3 skypos = POS;
                    skypos.Y -= 2 * gravity.Y;
                    foreach (PhysObj po in GameState.objects)
                    {
                        if (po.POS == skypos)
                        {
                            moving = 0;
                        }
                    }
                    if (moving != 0)
                    {
                        pos.Y += .1333333f * speed;
                        RotateZ = rotzspeed * speed * 6 * cam;
                        RotateX = rotxspeed * speed * 6 * cam;
                        if (rotzspeed != 0)
                        {
                            mat = mat * Matrix.CreateFromQuaternion(Quaternion.CreateFromAxisAngle(Vector3.Forward, MathHelper.ToRadians(RotateZ)));
                        }
                        else
                        {
                            mat = mat * Matrix.CreateFromQuaternion(Quaternion.CreateFromAxisAngle(Vector3.Left, MathHelper.ToRadians(RotateX)));
                        }
                        
                        moved++;
                    }
                    // The velcro sound plays on the first frame of a climb.
                    if (moved == 1)
                    {
                        if (soundcount == 0) Resources.VelcroRoll1.Play();
                        if (soundcount == 1 || soundcount == 3) Resources.VelcroRoll2.Play();
                        if (soundcount == 2) Resources.VelcroRoll3.Play();
                    }
                }

                //After move completed
                if (moved == 15 / speed)
                {
                    // Ends the roll. Position snaps back to the grid, with Y only after a climb,
                    // then a 50 ms pause starts, sounds are re-armed and skymove marks that the
                    // cube may now fall.
                    if (moving == 5)
                    {
                        pos.Y = (float)Math.Round(pos.Y);
                    }
                    lastmoved = moving;
                    moving = 0;
                    moved = 0;
                    pos.X = (float)Math.Round(pos.X);
                    pos.Z = (float)Math.Round(pos.Z);
                    ispause = true;
                    intervaltimer = 50;
                    effectplayed = false;
                    skymove = true;
                    movecount++;
                    // soundmod comes from the object exactly two units lower on Y, whatever the
                    // gravity direction.
                    foreach(PhysObj po in GameState.objects)
                    {
                        Vector3 downpos = pos;
                        downpos.Y -= 2;
                        if (po.POS == downpos)
                        { 
                            soundmod = po.soundmod;
                        }
                    }
                }

                // viewelectric holds only while Left Shift or the right trigger is down.
                GameState.viewelectric = false;

                if (currentState.keypressed(Keys.LeftShift) || currentState.keypressed(Buttons.RightTrigger))
                {
                    GameState.viewelectric = true;
                }

            // Saved after every check, so the next frame can tell a fresh press from a held key.
            previousState = currentState;

            

            

            // Turns the camera 3 degrees per frame; rotleft decides the sign.
            if (torot > 0)
            {
                if (rotleft)
                {
                    rot -= MathHelper.ToRadians(3);
                }
                else
                {
                    rot += MathHelper.ToRadians(3);
                }

                torot -= 3;
            }

            // Forces torot to 0 once it reaches the -1 to 1 range.
            if (torot > -1 && torot < 1) torot = 0;

            // Wall.pitch goes back to 0 while the cube is idle and no pause is running.
            if (moving == 0 && !ispause)
            {
                Wall.pitch = 0;
            }
        }

        /// <summary>
        /// Kills the cube and, once deathcounter has run out, reloads the level. Update calls it
        /// every frame while dead, so only the first call spawns debris and sound, and later calls
        /// wait for the reload.
        /// </summary>
        public void death()
        {
            // The timer and move count are zeroed on every call, so the HUD restarts from zero.
            leveltimer = 0;
            movecount = 0;
            if (dead == false)
            {
                Random random = new Random();

                //Death Deal
                dead = true;
                gcanmove = false;
                for (int i = 0; i < 400; i++)
                {
                    // Each debris particle gets an angle component per axis of -.2, -.1, 0 or .1.
                    float xwobble = random.Next(-2, 2) * .1f;
                    float ywobble = random.Next(-2, 2) * .1f;
                    float zwobble = random.Next(-2, 2) * .1f;

                    Vector3 color;
                    // random.Next(10, 100) gives 10 to 99, so each colour channel lies between .10
                    // and .99.
                    color.X = (float)random.Next(10, 100) * .01f;
                    color.Y = (float)random.Next(10, 100) * .01f;
                    color.Z = (float)random.Next(10, 100) * .01f;

                    GameState.objects.Add(new Particle()
                    {
                        lifespan = 900,
                        color = color,
                        texture = 1,
                        POS = POS,
                        angle = new Vector3(xwobble, ywobble, zwobble),
                    });

                    
                }
                // Picks one of the two death sounds at random.
                int deathrand = random.Next(0, 2);
                if (deathrand == 0) Resources.death1.Play();
                else Resources.death2.Play();

                //Death Deal
            }
            // The reload waits for deathcounter, which Update lowers only while dead, so it comes
            // 1200 ms after the first call. In the editor no reload happens.
            if (!GameState.editing && deathcounter < 0)
            {
                // Reloads the current level from its file name in GameState.levels with .xml
                // added, then restores the default gravity, camera height and camera up.
                GameState.load(GameState.levels[GameState.currentlevel] + ".xml");

                gcanmove = true;
                camy = 15;
                gravity = new Vector3(0f, -1f, 0f);
                GameState.CameraUp = Vector3.Up;

                // Looping sound instances are disposed, which stops them, and cleared so they do
                // not carry into the reloaded level.
                foreach (SoundEffectInstance sei in Game1.seinstances)
                    if (sei != null)
                        sei.Dispose();
                Game1.seinstances.Clear();
            }
        }

        /// <summary>
        /// Starts a roll toward +X. It is blocked when another solid object shares the target X and
        /// Z and lies within its own height of the cube's Y. When blocked, a velcro face in slot 0
        /// with no force turns the roll into a climb. Both cases update sides.
        /// </summary>
        private void moveright(int[] Tsides)
        {
            Vector3 moverpos = pos;
            moverpos.X += 2;

            bool moveallowed = true;

            foreach (PhysObj po in GameState.objects)
            {
                // Example: the target is two units to +X. A block of height 2 at the same Y blocks
                // it, and one 2 units higher does not, because the Y difference 2 is not below the
                // height 2.
                if (po != this && po.solid && po.POS.X == moverpos.X && moverpos.Z == po.POS.Z && Math.Abs(po.POS.Y - moverpos.Y) < po.height)
                {
                    moveallowed = false;
                    break;
                }
            }

            // The climb uses the same face mapping a normal roll this way would, but sets moving
            // to 5 with a turn about Forward.
            if (!moveallowed && panels[sides[0]].velcro && force == Vector3.Zero)
            {
                rotxspeed = 0;
                rotzspeed = 1;
                moving = 5;
                // With gravity down the top panel turns to +X, +X to the bottom, the bottom to -X
                // and -X to the top. With gravity up the cube pivots on its top edge, so the turn
                // runs the other way.
                if (gravity.Y<0)
                {
                    sides[0] = Tsides[4];
                    sides[1] = Tsides[5];

                    sides[4] = Tsides[1];
                    sides[5] = Tsides[0];
                }
                else
                {
                    sides[4] = Tsides[0];
                    sides[5] = Tsides[1];

                    sides[1] = Tsides[4];
                    sides[0] = Tsides[5];
                }
            }
            // A free path rolls the cube with code 4; when blocked without a velcro climb, nothing
            // changes.
            if (moveallowed)
            {
                if (gravity.Y < 0)
                {
                    sides[0] = Tsides[4];
                    sides[1] = Tsides[5];

                    sides[4] = Tsides[1];
                    sides[5] = Tsides[0];
                }
                else
                {
                    sides[4] = Tsides[0];
                    sides[5] = Tsides[1];

                    sides[1] = Tsides[4];
                    sides[0] = Tsides[5];
                }
                moving = 4;
            }
        }
        /// <summary>
        /// Starts a roll toward -X, the mirror of moveright. The gravity test is flipped, so with
        /// gravity down the top panel turns to -X and -X to the bottom. A velcro climb turns with
        /// rotzspeed -1.
        /// </summary>
        private void moveleft(int[] Tsides)
        {
            Vector3 moverpos = pos;
            moverpos.X -= 2;

            bool moveallowed = true;

            foreach (PhysObj po in GameState.objects)
            {
                if (po != this && po.solid && po.POS.X == moverpos.X && moverpos.Z == po.POS.Z && Math.Abs(po.POS.Y - moverpos.Y) < po.height)
                {
                    moveallowed = false;
                    break;
                }
            }

            // The climb applies the same face mapping as the roll it replaces.
            if (!moveallowed && panels[sides[0]].velcro && force == Vector3.Zero)
            {
                rotxspeed = 0;
                rotzspeed = -1;
                moving = 5;
                if (gravity.Y > 0)
                {
                    sides[0] = Tsides[4];
                    sides[1] = Tsides[5];

                    sides[4] = Tsides[1];
                    sides[5] = Tsides[0];
                }
                else
                {
                    sides[4] = Tsides[0];
                    sides[5] = Tsides[1];

                    sides[1] = Tsides[4];
                    sides[0] = Tsides[5];
                }
            }
            if (moveallowed)
            {
                if (gravity.Y > 0)
                {
                    sides[0] = Tsides[4];
                    sides[1] = Tsides[5];

                    sides[4] = Tsides[1];
                    sides[5] = Tsides[0];
                }
                else
                {
                    sides[4] = Tsides[0];
                    sides[5] = Tsides[1];

                    sides[1] = Tsides[4];
                    sides[0] = Tsides[5];
                }
                moving = 1;
            }
        }
        /// <summary>
        /// Starts a roll toward -Z, with the same blocking and velcro rules as moveright. With
        /// gravity down the top panel turns to -Z, -Z to the bottom, the bottom to +Z and +Z to the
        /// top.
        /// </summary>
        private void moveup(int[] Tsides)
        {
            Vector3 moverpos = pos;
            moverpos.Z -= 2;

            bool moveallowed = true;

            foreach (PhysObj po in GameState.objects)
            {
                if (po != this && po.solid && po.POS.X == moverpos.X && moverpos.Z == po.POS.Z && Math.Abs(po.POS.Y - moverpos.Y) < po.height)
                {
                    moveallowed = false;
                    break;
                }
            }

            if (!moveallowed && panels[sides[0]].velcro && force == Vector3.Zero)
            {
                rotxspeed = 1;
                rotzspeed = 0;
                moving = 5;
                // A climb turns with rotxspeed 1, about Left, using the same face mapping as the
                // roll.
                if (gravity.Y < 0)
                {
                    sides[0] = Tsides[2];
                    sides[3] = Tsides[0];

                    sides[1] = Tsides[3];
                    sides[2] = Tsides[1];
                }
                else
                {
                    sides[2] = Tsides[0];
                    sides[0] = Tsides[3];

                    sides[3] = Tsides[1];
                    sides[1] = Tsides[2];
                }
            }
            if (moveallowed)
            {
                // Rolls toward -Z with code 2; gravity up reverses the direction of the face turn.
                if (gravity.Y < 0)
                {
                    sides[0] = Tsides[2];
                    sides[3] = Tsides[0];

                    sides[1] = Tsides[3];
                    sides[2] = Tsides[1];
                }
                else
                {
                    sides[2] = Tsides[0];
                    sides[0] = Tsides[3];

                    sides[3] = Tsides[1];
                    sides[1] = Tsides[2];
                }
                moving = 2;
            }
        }
        /// <summary>
        /// Starts a roll toward +Z, the mirror of moveup. With gravity down the top panel turns to
        /// +Z and +Z to the bottom. A velcro climb turns with rotxspeed -1, and a free path sets
        /// code 3.
        /// </summary>
        private void movedown(int[] Tsides)
        {
            Vector3 moverpos = pos;
            moverpos.Z += 2;

            bool moveallowed = true;

            foreach (PhysObj po in GameState.objects)
            {
                if (po != this && po.solid && po.POS.X == moverpos.X && moverpos.Z == po.POS.Z && Math.Abs(po.POS.Y - moverpos.Y) < po.height)
                {
                    moveallowed = false;
                    break;
                }
            }

            if (!moveallowed && panels[sides[0]].velcro && force == Vector3.Zero)
            {
                rotxspeed = -1;
                rotzspeed = 0;
                moving = 5;
                if (gravity.Y < 0)
                {
                    sides[2] = Tsides[0];
                    sides[0] = Tsides[3];

                    sides[3] = Tsides[1];
                    sides[1] = Tsides[2];
                }
                else
                {
                    sides[0] = Tsides[2];
                    sides[3] = Tsides[0];

                    sides[1] = Tsides[3];
                    sides[2] = Tsides[1];
                }
            }
            if (moveallowed)
            {
                if (gravity.Y < 0)
                {
                    sides[2] = Tsides[0];
                    sides[0] = Tsides[3];

                    sides[3] = Tsides[1];
                    sides[1] = Tsides[2];
                }
                else
                {
                    sides[0] = Tsides[2];
                    sides[3] = Tsides[0];

                    sides[1] = Tsides[3];
                    sides[2] = Tsides[1];
                }
                moving = 3;
            }
        }

        
    }
}
