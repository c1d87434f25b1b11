/*
 * Holds the running level as static state and drives it each frame. Update advances the objects in
 * the shared objects list, keeps the camera trailing the player or following the free camera, and
 * then performs any pending level change. Draw sorts a snapshot of the objects, draws the opaque
 * ones before the transparent ones, and then overlays a vignette, electric lines and an optional
 * move counter. load rebuilds objects from a level XML file, creating one object per recognized
 * element with sequential uids. loadlevellist reads the level list and the score and time files,
 * creating default files when they are absent; it must run before any level change, because Update
 * looks up levels by index. The text and line helpers project world points through a view aimed at
 * the player, so they need player to be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Almost every member is static, so all GameState instances share one level, camera and object
    /// list; only Update, Draw and CameraTarget belong to an instance.
    /// </summary>
    public class GameState
    {
        /// <summary>
        /// Snapshot of objects taken at the end of load, after the Skybox is added but before any
        /// Credits object, so it holds the level as read from the file.
        /// </summary>
        public static List<PhysObj> objectscopy = new List<PhysObj>();
        public static bool focus = true;
        /// <summary>
        /// Every live object in the level. Update walks it by index, Draw copies it before sorting,
        /// and load clears and refills it.
        /// </summary>
        public static List<PhysObj> objects = new List<PhysObj>();
        public static List<string> levels = new List<string>();
        /// <summary>
        /// Next uid to hand out. load resets it to 0, gives each object built from an element the
        /// current value and then increments it, so uids follow file order starting at 0.
        /// </summary>
        public static int uidc = 0;
        /// <summary>
        /// Index into levels that Update loads when changelevel is set.
        /// </summary>
        public static int currentlevel = 17;
        public static List<int> scores = new List<int>();
        public static List<double> times = new List<double>();
        public static byte globaltheme = 0;
        public static Vector3 mappos = Vector3.Zero;
        private Vector3 CameraTarget = Vector3.Zero;
        public static Vector3 CameraPosition = new Vector3(10, 12, 10);
        public static Vector3 CameraUp = Vector3.Up;
        public static Random rand = new Random();
        /// <summary>
        /// Level indices recorded as progress. loadlevellist adds each index whose stored score is
        /// not 999, and Update appends 1 on every level change.
        /// </summary>
        public static List<int> progress = new List<int>();
        /// <summary>
        /// top and bottom track the highest and lowest wall Y read by load. They start at 0 and
        /// load never resets them, so across loads they can only widen.
        /// </summary>
        public static int top = 0;
        public static int bottom = 0;
        /// <summary>
        /// The object the camera aims at. Update creates a PlayerCursor for it when it is null, and
        /// load replaces it with a Player from the start element, or with a PlayerCursor when
        /// editing.
        /// </summary>
        public static PhysObj player;
        public static int owlevel = 0;
        /// <summary>
        /// The single shared free camera. Whether it is in objects decides, in both Update and
        /// Draw, whether CameraPosition comes from Freecam.pos instead of from the orbit around the
        /// player.
        /// </summary>
        public static Freecam fc = new Freecam();
        /// <summary>
        /// While true, Update runs only the free camera, plus players while Player.playback is
        /// true.
        /// </summary>
        public static bool frozen = false;
        public static Player playspec;
        public static bool changelevel;
        private static bool ac;
        /// <summary>
        /// Static property over ac; load reads it to choose between editor and play setup.
        /// </summary>
        public static bool editing { get { return ac; } set { ac = value; } }
        public static bool leavelevel = false;
        /// <summary>
        /// Counts down by the elapsed milliseconds in Update and is set back to 100 once it reaches
        /// zero or below.
        /// </summary>
        public static double animtimer;
        /// <summary>
        /// Parallel lists: Draw pairs startelectric[i] with endelectric[i], so endelectric needs at
        /// least as many entries as startelectric.
        /// </summary>
        public static List<Vector3> startelectric = new List<Vector3>();
        public static List<Vector3> endelectric = new List<Vector3>();
        public static bool viewelectric;
        public static Vector3 SunLightingDirection = new Vector3(-0.5f, -1f, -0.5f);
        /// <summary>
        /// Runs four steps in order: create a cursor if there is no player, update the objects,
        /// reposition the camera, then handle a requested level change. Because the change comes
        /// last, a new level's objects first update on the next call.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            animtimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            // With no player the camera has nothing to aim at, so a PlayerCursor at (0, 0, 2) is
            // added and becomes the player, and the cube effect is given its texture.
            if (player == null)
            {
                Game1.cubeEffect.Texture = Resources.cubeTexture;
                Game1.cubeEffect.TextureEnabled = true;
                objects.Add(new PlayerCursor { POS = new Vector3(0, 0, 2) });
                player = objects.Last();
            }
            // The count is re-read on each pass, so objects added during another object's Update
            // are updated in the same frame. An object updates only if playspec is set or it is a
            // Player, and also if it is not frozen, or it is the Freecam, or it is a Player during
            // playback. Here && binds before ||. For example, when frozen with playspec set, a
            // Wall is skipped while the Freecam still moves.
            for (int i = 0; i < objects.Count; i++)
                if ((playspec != null || objects[i] is Player) && (!frozen || objects[i] is Freecam || objects[i] is Player && Player.playback == true)) objects[i].Update(gameTime);
            Vector3 camPos;
            // The orbit camera applies only when the player is a real object rather than a cursor
            // and the free camera is inactive.
            if (!(player is PlayerCursor) && !objects.Contains(fc))
            {
                // Starts 15 units back on Z with a height of camy times the negated gravity Y.
                // With camy 5 and gravity.Y -1 the offset is (0, 5.01, 15); with gravity.Y +1 the
                // camera sits below at -4.99.
                camPos = new Vector3(0, (Player.camy * -Player.gravity.Y) + 0.01f, 15);
                // Swings the offset around the vertical axis by the player's rot in radians, then
                // shifts it onto the player, so the camera orbits them.
                camPos = Vector3.Transform(camPos, Matrix.CreateRotationY(Player.rot + 0.01f));
                // CameraUp is transformed from its own previous value, so each frame adds yrot's
                // rotation on top of the last one; a yrot of 0 leaves it unchanged.
                CameraUp = Vector3.Transform(CameraUp, Matrix.CreateRotationZ(MathHelper.ToRadians(Player.yrot)));
                camPos += player.POS;
                CameraPosition = camPos;
            }
            if (objects.Contains(fc))
            {
                CameraPosition = Freecam.pos;
            }
            // Runs after the objects and the camera have updated, so the old level finishes its
            // frame first. load clears objects and picks the new player, and only then is that
            // player moved 2 units above mappos.
            if (changelevel == true)
            {
                // A levels entry such as "intro" loads "intro.xml". load prefixes that with
                // "Levels/" unless Game1.gaediting is true.
                load(levels[currentlevel] + ".xml");
                Player.movecount = 0;
                changelevel = false;
                progress.Add(1);
                player.POS = mappos + new Vector3(0, 2, 0);
            }
            // At about 16.7 ms per frame the timer wraps roughly every six frames.
            if (animtimer <= 0)
            {
                animtimer = 100;
            }
        }
        /// <summary>
        /// Renders one frame in this order: refresh each object's camera distance, rebuild the
        /// camera and shader matrices, sort a snapshot, draw opaque then transparent objects, then
        /// draw the 2D overlays.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GraphicsDevice graphicsDevice)
        {
            // Working on a copy keeps the loops and the sort below unaffected if an object's Draw
            // changes objects.
            List<PhysObj> tempObjects = new List<PhysObj>(objects);
            foreach (PhysObj obj in tempObjects)
            {
                if (objects.Contains(fc)) CameraPosition = Freecam.pos;
                Vector3 copypos = obj.POS;
                // Flat pieces have their reference point lowered before the distance is measured.
                // After its extra 0.1 raise a Maptele ends 0.7 below its position; a lilly ends
                // 0.1 below and Water 0.4 below.
                if (obj is Maptele || obj is Track || obj is Mappath || obj is Panel)
                    copypos.Y -= 0.8f;
                if (obj is Maptele) copypos.Y += 0.1f;
                if (obj is lilly) copypos.Y -= 0.1f;
                if (obj is ElevatorArrow) copypos.Y -= 0.001f;
                if (obj is Water) copypos.Y -= 0.4f;
                // A Bigblock is measured from 2 units above the player rather than from its own
                // position, so its distance follows the player.
                if (obj is Bigblock) copypos = player.POS + new Vector3(0, 2, 0);
                obj.camdist = Vector3.Distance(copypos, CameraPosition);
                // Credits and text boxes get fixed negative values that no real distance, which is
                // never below zero, can reach. This places them at one end of the sorted order.
                if (obj is Credits) obj.camdist = -1000;
                if (obj is GameTextBox) obj.camdist = -1000000000000000;
            }
            if (player != null)
            {
                // Rebuilds the camera with camy but without the gravity factor that Update
                // applies, replacing CameraPosition for drawing. yrot turns about the left axis
                // and rot about the up axis.
                Quaternion rotation = Quaternion.CreateFromAxisAngle(Vector3.Left, MathHelper.ToRadians(Player.yrot));
                Quaternion rotation2 = Quaternion.CreateFromAxisAngle(Vector3.Up, Player.rot + 0.01f);
                Vector3 camPos = new Vector3(0, Player.camy + 0.01f, 15);
                camPos = Vector3.Transform(camPos, Matrix.CreateFromQuaternion(rotation2));
                CameraUp = Vector3.Transform(CameraUp, Matrix.CreateFromQuaternion(rotation));
                camPos += player.POS + new Vector3(0, 0, 0);
                CameraPosition = camPos;
                if (objects.Contains(fc))
                {
                    CameraPosition = Freecam.pos;
                }
                // The view and projection aim at the player with a 45 degree field of view and
                // clip planes at 1 and 10000; the free camera branch replaces both.
                Matrix view = Matrix.CreateLookAt(CameraPosition, player.POS, CameraUp);
                Matrix proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Game1.aspectRatio, 1, 10000);
                if (objects.Contains(fc))
                {
                    // For the free camera, yaw from -Freecam.yrot and pitch from -Freecam.xrot (in
                    // degrees) rotate the forward vector (0, 0, -1). The look point is one unit
                    // ahead of Freecam.pos, and Vector3.Up stays the up vector.
                    Quaternion rotationy = Quaternion.CreateFromAxisAngle(Vector3.Up, MathHelper.ToRadians(-Freecam.yrot));
                    Quaternion rotationx = Quaternion.CreateFromAxisAngle(Vector3.Left, MathHelper.ToRadians(-Freecam.xrot));
                    Matrix rot = Matrix.CreateFromQuaternion(rotationy * rotationx);
                    Vector3 up = new Vector3(0, 0, -1);
                    Vector3 upd = new Vector3(0, 1, 0);
                    Vector3 transformedReference = Vector3.Transform(up, rot);
                    Vector3 cameraLookat = Freecam.pos + transformedReference;
                    Vector3 trans = Vector3.Transform(upd, rot);
                    view = Matrix.CreateLookAt(Freecam.pos, cameraLookat,
                        Vector3.Up);
                    proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Game1.aspectRatio, 1, 10000);
                }
                // States for the opaque pass: depth test and depth write on, no blending, faces
                // culled by winding, and nearest-pixel sampling with clamped coordinates.
                graphicsDevice.DepthStencilState = DepthStencilState.Default;
                graphicsDevice.BlendState = BlendState.Opaque;
                graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;

                if (objects.Contains(fc))
                    CameraPosition = Freecam.pos;
                // These shader parameters are shared by every object and set once per frame; the
                // per-object World matrices are set in the draw loops below.
                Resources.ambeffect.Parameters["View"].SetValue(view);
                Resources.ambeffect.Parameters["Projection"].SetValue(proj);
                // ViewVector is the direction from the camera to the player.
                Vector3 viewVector = player.POS - CameraPosition;
                viewVector.Normalize();
                Resources.ambeffect.Parameters["ViewVector"].SetValue(viewVector);
                Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
                Game1.cubeEffect.Texture = Resources.cubeTexture;
                Game1.cubeEffect.LightingEnabled = false;
            }
            // Sort uses PhysObj's own ordering, which sees the camdist values computed above;
            // Reverse then flips that order for drawing.
            tempObjects.Sort();
            tempObjects.Reverse();
            // The first pass draws only objects whose trans is false, while depth writes are on,
            // so they hide any transparent objects that lie behind them.
            for (int i = 0; i < tempObjects.Count; i++)
            {
                if (tempObjects[i].trans == false)
                {
                    if (objects.Contains(fc))
                        CameraPosition = Freecam.pos;
                    // nolight is only ever set to true here, when entry 2 of Options.selected is
                    // false.
                    if (Options.selected[2] == false)
                        Resources.ambeffect.Parameters["nolight"].SetValue(true);
                    // World is a pure translation. Its inverse negates the offset, and the
                    // transpose moves that offset into the fourth column. For example, POS (1, 2,
                    // 3) gives (-1, -2, -3) there, which leaves normals with a w of zero
                    // unchanged.
                    Matrix wit = Matrix.Transpose(Matrix.Invert(Matrix.CreateTranslation(tempObjects[i].POS)));
                    Resources.ambeffect.Parameters["WorldInverseTranspose"].SetValue(wit);
                    Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateTranslation(tempObjects[i].POS));
                    tempObjects[i].Draw(spriteBatch, CameraPosition, graphicsDevice, Resources.ambeffect);
                }
            }
            // Transparent pass: DepthRead tests against the opaque depth without writing to it,
            // and alpha blending mixes these objects over what is already drawn.
            graphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            for (int i = 0; i < tempObjects.Count; i++)
            {
                if (tempObjects[i].trans)
                {
                    if (objects.Contains(fc))
                        CameraPosition = Freecam.pos;
                    if (Options.selected[2] == false)
                        Resources.ambeffect.Parameters["nolight"].SetValue(true);
                    Matrix wit = Matrix.Transpose(Matrix.Invert(Matrix.CreateTranslation(tempObjects[i].POS)));
                    Resources.ambeffect.Parameters["WorldInverseTranspose"].SetValue(wit);
                    Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateTranslation(tempObjects[i].POS));

                    tempObjects[i].Draw(spriteBatch, CameraPosition, graphicsDevice, Resources.ambeffect);
                }
            }
            // The vignette is laid out at a fixed 640 by 480 and scaled to the screen by
            // Game1.screenstretchmatrix.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, Game1.screenstretchmatrix);
            // The float Color constructor clamps each component to 0..1, so 255f becomes full
            // white and the alpha is 0.3.
            Color renderColor = new Color(255f, 255f, 255f, (float)0.3f);
            spriteBatch.Draw(Resources.vignette, new Rectangle(0, 0, 640, 480), renderColor);
            spriteBatch.End();
            // Lines are drawn after the vignette, so they appear over it. Each DrawLine call opens
            // and ends its own SpriteBatch.
            for (int i = 0; i < startelectric.Count; i++)
            {
                DrawLine(spriteBatch, 3, Color.Black, startelectric[i], endelectric[i], graphicsDevice);
            }
            // The move counter is shown when entry 8 of Options.selected is true, centred
            // horizontally. With a screen 640 wide and text 20 wide, x is 320 - 10 = 310.
            if (Options.selected[8] == true)
            {
                spriteBatch.Begin();
                float moveposx = Game1.screensize.X / 2 - Resources.font.MeasureString(Player.movecount.ToString()).X / 2;
                drawstring(Player.movecount.ToString(), new Vector2(moveposx, 0), spriteBatch);
                spriteBatch.End();
            }
        }
        /// <summary>
        /// Rebuilds the level from an XML file, and an empty force opens a file dialog instead. The
        /// player's rotation state and playspec's sides are reset first, even if the dialog is then
        /// cancelled.
        /// </summary>
        public static void load(string force)
        {
            Player.RotateX = 0;
            Player.RotateZ = 0;
            Player.mat = Matrix.Identity;
            if (playspec != null) playspec.sides = new int[] { 0, 1, 2, 3, 4, 5 };
            string filepath = force;
            // For an empty path the user is asked. The dialog is seeded with Editor.current, and
            // the chosen file name, without its extension, is stored back into it.
            if (filepath == "")
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = "XML|*.xml|Plain Text|*.txt";
                openFileDialog1.FileName = Editor.current;
                openFileDialog1.Title = "Load map from file";
                // A cancelled dialog leaves the current level as it is.
                if (openFileDialog1.ShowDialog() != DialogResult.OK) return;
                Editor.current = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
                filepath = openFileDialog1.FileName;
            }
            // In play mode paths are relative to the Levels folder. With Game1.gaediting true only
            // "auto.xml" gets the prefix, so "level1.xml" becomes "Levels/level1.xml" in play but
            // stays as given otherwise.
            if (filepath == "" || filepath == "auto.xml" || !Game1.gaediting) filepath = "Levels/" + filepath;
            if (filepath != "")
            {
                // The theme and the uid counter are reset before objects is cleared, so the new
                // level's uids start at 0.
                globaltheme = 0;
                uidc = 0;
                objects.Clear();
                XmlReader reader = XmlReader.Create(filepath);
                // In editor mode a cursor is the player and is placed before any element is read;
                // the start element then only adds a marker.
                if (editing)
                {
                    objects.Add(new PlayerCursor { POS = new Vector3(0, 0, 2) });
                    player = objects.Last();
                }
                // Each start element is matched by name, and unrecognized names are skipped.
                // Required attributes are parsed with Parse, so a missing or malformed one throws
                // and stops the load partway.
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                            // Sets globaltheme from attribute v; a later glothe element overrides
                            // an earlier one.
                            case "glothe":
                                globaltheme = byte.Parse(reader["v"]);
                                break;
                            case "start":
                                int X = int.Parse(reader["x"]);
                                int Y = int.Parse(reader["y"]);
                                int Z = int.Parse(reader["z"]);
                                Console.WriteLine("{0} {1} {2}", X, Y, Z);
                                // In play mode the Player remembers its start position, takes the
                                // next uid and becomes the player. It is updated once straight
                                // away with a null GameTime.
                                if (!editing)
                                {
                                    objects.Add(new Player { POS = new Vector3(X, Y, Z), start = new Vector3(X, Y, Z), uid = uidc });
                                    uidc++;
                                    player = objects.Last();
                                    player.Update(null);
                                }
                                else
                                {
                                    // In editor mode a text box reading "start" marks the start
                                    // point instead.
                                    objects.Add(new GameTextBox { POS = new Vector3(X, Y, Z), uid = uidc, text = "start" });
                                    uidc++;
                                }
                                break;
                            case "wall":
                                int X1 = int.Parse(reader["x"]);
                                int Y1 = int.Parse(reader["y"]);
                                int Z1 = int.Parse(reader["z"]);
                                // Only walls move top and bottom. For example, walls at Y -3 and 7
                                // leave bottom at -3 and top at 7, unless an earlier load went
                                // further.
                                if (Y1 < bottom) bottom = Y1;
                                if (Y1 > top) top = Y1;
                                byte theme = 0;
                                // t is optional: when it is absent the indexer returns null and
                                // the default theme 0 stays.
                                if (reader["t"] != null)
                                    theme = byte.Parse(reader["t"]);
                                objects.Add(new Wall { POS = new Vector3(X1, Y1, Z1), uid = uidc, theme = theme });
                                uidc++;
                                break;
                            case "bigwall":
                                int X2 = int.Parse(reader["x"]);
                                int Y2 = int.Parse(reader["y"]);
                                int Z2 = int.Parse(reader["z"]);
                                // Six rows, each filled from texcox0..5 and texcoy0..5. Only
                                // columns 0 and 1 are written; the other columns stay 0.
                                byte[,] cords = new byte[6, 6];
                                for (int i = 0; i < 6; i++)
                                {
                                    cords[i, 0] = byte.Parse(reader["texcox" + i]);
                                    cords[i, 1] = byte.Parse(reader["texcoy" + i]);
                                }
                                objects.Add(new Bigblock { texcords = cords, POS = new Vector3(X2, Y2, Z2), uid = uidc });
                                uidc++;
                                break;
                            case "teleporter":
                                int X3 = int.Parse(reader["x"]);
                                int Y3 = int.Parse(reader["y"]);
                                int Z3 = int.Parse(reader["z"]);
                                int X4 = int.Parse(reader["wx"]);
                                int Y4 = int.Parse(reader["wy"]);
                                int Z4 = int.Parse(reader["wz"]);
                                // The teleporter's destination comes from wx, wy and wz.
                                objects.Add(new MechTeleporter { POS = new Vector3(X3, Y3, Z3), where = new Vector3(X4, Y4, Z4), uid = uidc });
                                uidc++;
                                break;
                            case "shop":
                                int X5 = int.Parse(reader["x"]);
                                int Y5 = int.Parse(reader["y"]);
                                int Z5 = int.Parse(reader["z"]);
                                objects.Add(new Shop { POS = new Vector3(X5, Y5, Z5), uid = uidc });
                                uidc++;
                                break;
                            case "speaker":
                                int X6 = int.Parse(reader["x"]);
                                int Y6 = int.Parse(reader["y"]);
                                int Z6 = int.Parse(reader["z"]);
                                int zor = int.Parse(reader["r"]);
                                objects.Add(new Speaker { rot = zor, POS = new Vector3(X6, Y6, Z6), uid = uidc });
                                uidc++;
                                break;
                            case "mapp":
                                int X7 = int.Parse(reader["x"]);
                                int Y7 = int.Parse(reader["y"]);
                                int Z7 = int.Parse(reader["z"]);
                                // s is parsed as an int and then cast to a byte, which keeps only
                                // the low eight bits, so 300 becomes 44.
                                int TYP = int.Parse(reader["s"]);
                                objects.Add(new Mappath { section = (byte)TYP, POS = new Vector3(X7, Y7, Z7), uid = uidc });
                                uidc++;
                                break;
                            case "mapg":
                                int X8 = int.Parse(reader["x"]);
                                int Y8 = int.Parse(reader["y"]);
                                int Z8 = int.Parse(reader["z"]);
                                int TYP2 = int.Parse(reader["s"]);
                                int rot = int.Parse(reader["r"]);
                                objects.Add(new Mapgate { yrot = rot, section = (byte)TYP2, POS = new Vector3(X8, Y8, Z8), uid = uidc });
                                uidc++;
                                break;
                            case "mapt":
                                int X9 = int.Parse(reader["x"]);
                                int Y9 = int.Parse(reader["y"]);
                                int Z9 = int.Parse(reader["z"]);
                                // Attribute l becomes levelid and is truncated to a byte in the
                                // same way.
                                int TYP3 = int.Parse(reader["l"]);
                                byte st = 0;
                                if (reader["t"] != null)
                                    st = byte.Parse(reader["t"]);
                                objects.Add(new Maptele { theme = st, levelid = (byte)TYP3, POS = new Vector3(X9, Y9, Z9), uid = uidc });
                                uidc++;
                                break;
                            case "velcro":
                                int X10 = int.Parse(reader["x"]);
                                int Y10 = int.Parse(reader["y"]);
                                int Z10 = int.Parse(reader["z"]);
                                objects.Add(new Velcro { POS = new Vector3(X10, Y10, Z10), uid = uidc });
                                uidc++;
                                break;
                            case "bounce":
                                int X11 = int.Parse(reader["x"]);
                                int Y11 = int.Parse(reader["y"]);
                                int Z11 = int.Parse(reader["z"]);
                                objects.Add(new BouncePanel { POS = new Vector3(X11, Y11, Z11), uid = uidc });
                                uidc++;
                                break;
                            case "swift":
                                int X12 = int.Parse(reader["x"]);
                                int Y12 = int.Parse(reader["y"]);
                                int Z12 = int.Parse(reader["z"]);
                                objects.Add(new Swift { POS = new Vector3(X12, Y12, Z12), uid = uidc });
                                uidc++;
                                break;
                            case "gravchanger":
                                int X13 = int.Parse(reader["x"]);
                                int Y13 = int.Parse(reader["y"]);
                                int Z13 = int.Parse(reader["z"]);
                                objects.Add(new GravChanger { POS = new Vector3(X13, Y13, Z13), uid = uidc });
                                uidc++;
                                break;
                            case "finish":
                                int X14 = int.Parse(reader["x"]);
                                int Y14 = int.Parse(reader["y"]);
                                int Z14 = int.Parse(reader["z"]);
                                objects.Add(new Finish { POS = new Vector3(X14, Y14, Z14), uid = uidc });
                                uidc++;
                                break;
                            case "pillar":
                                int X15 = int.Parse(reader["x"]);
                                int Y15 = int.Parse(reader["y"]);
                                int Z15 = int.Parse(reader["z"]);
                                objects.Add(new Pillar { POS = new Vector3(X15, Y15, Z15), solid = true, uid = uidc });
                                uidc++;
                                break;
                            case "conveyor":
                                int X16 = int.Parse(reader["x"]);
                                int Y16 = int.Parse(reader["y"]);
                                int Z16 = int.Parse(reader["z"]);
                                int dir = int.Parse(reader["r"]);
                                objects.Add(new Conveyor { POS = new Vector3(X16, Y16, Z16), solid = true, uid = uidc, yrot = dir });
                                uidc++;
                                break;
                            case "elevator":
                                int X17 = int.Parse(reader["x"]);
                                int Y17 = int.Parse(reader["y"]);
                                int Z17 = int.Parse(reader["z"]);
                                int MAX = int.Parse(reader["max"]);
                                objects.Add(new Elevator { POS = new Vector3(X17, Y17, Z17), max = MAX, uid = uidc });
                                uidc++;
                                break;
                            case "vent":
                                int X18 = int.Parse(reader["x"]);
                                int Y18 = int.Parse(reader["y"]);
                                int Z18 = int.Parse(reader["z"]);
                                byte VND = 0;
                                if (reader["t"] != null)
                                    VND = byte.Parse(reader["t"]);
                                objects.Add(new Vent { theme = VND, POS = new Vector3(X18, Y18, Z18), uid = uidc });
                                uidc++;
                                break;
                            case "wood":
                                int X19 = int.Parse(reader["x"]);
                                int Y19 = int.Parse(reader["y"]);
                                int Z19 = int.Parse(reader["z"]);
                                objects.Add(new Wood { POS = new Vector3(X19, Y19, Z19), uid = uidc });
                                uidc++;
                                break;
                            case "antigrav":
                                int X20 = int.Parse(reader["x"]);
                                int Y20 = int.Parse(reader["y"]);
                                int Z20 = int.Parse(reader["z"]);
                                objects.Add(new Antigrav { POS = new Vector3(X20, Y20, Z20), uid = uidc });
                                uidc++;
                                break;
                            case "button":
                                int X21 = int.Parse(reader["x"]);
                                int Y21 = int.Parse(reader["y"]);
                                int Z21 = int.Parse(reader["z"]);
                                // c is required and is parsed as an int into controlling.
                                int who = int.Parse(reader["c"]);
                                objects.Add(new MechButton { POS = new Vector3(X21, Y21, Z21), uid = uidc, controlling = who });
                                uidc++;
                                break;
                            case "tbutton":
                                int X22 = int.Parse(reader["x"]);
                                int Y22 = int.Parse(reader["y"]);
                                int Z22 = int.Parse(reader["z"]);
                                int who2 = int.Parse(reader["c"]);
                                objects.Add(new TimeButton { POS = new Vector3(X22, Y22, Z22), uid = uidc, controlling = who2 });
                                uidc++;
                                break;
                            case "door":
                                int X23 = int.Parse(reader["x"]);
                                int Y23 = int.Parse(reader["y"]);
                                int Z23 = int.Parse(reader["z"]);
                                int rott = 0;
                                bool flip = false;
                                bool prox = false;
                                // The door attributes f, p and r are optional, defaulting to not
                                // flipped, no proximity and rotation 0. When present, f and p must
                                // read true or false, in any letter case.
                                if (reader["f"] != null)
                                    flip = bool.Parse(reader["f"]);
                                if (reader["p"] != null)
                                    prox = bool.Parse(reader["p"]);
                                if (reader["r"] != null)
                                    rott = int.Parse(reader["r"]);
                                objects.Add(new MechDoor { proximity = prox, flip = flip, POS = new Vector3(X23, Y23, Z23), uid = uidc, rotation = rott });
                                uidc++;
                                break;
                            case "cart":
                                int X24 = int.Parse(reader["x"]);
                                int Y24 = int.Parse(reader["y"]);
                                int Z24 = int.Parse(reader["z"]);
                                objects.Add(new Cart { POS = new Vector3(X24, Y24, Z24), uid = uidc });
                                uidc++;
                                break;
                            case "crate":
                                int X25 = int.Parse(reader["x"]);
                                int Y25 = int.Parse(reader["y"]);
                                int Z25 = int.Parse(reader["z"]);
                                byte type = 0;
                                if (reader["t"] != null)
                                    type = byte.Parse(reader["t"]);
                                objects.Add(new Crate { theme = type, POS = new Vector3(X25, Y25, Z25), uid = uidc });
                                uidc++;
                                break;
                            case "arrowshooter":
                                int X26 = int.Parse(reader["x"]);
                                int Y26 = int.Parse(reader["y"]);
                                int Z26 = int.Parse(reader["z"]);
                                // f is required here and must fit a byte, 0 to 255, or byte.Parse
                                // throws.
                                byte faze = byte.Parse(reader["f"]);
                                objects.Add(new ArrowShooter { POS = new Vector3(X26, Y26, Z26), uid = uidc, facing = faze });
                                uidc++;
                                break;
                            case "hole":
                                int X27 = int.Parse(reader["x"]);
                                int Y27 = int.Parse(reader["y"]);
                                int Z27 = int.Parse(reader["z"]);
                                objects.Add(new Hole { POS = new Vector3(X27, Y27, Z27), uid = uidc });
                                uidc++;
                                break;
                            case "text":
                                int X28 = int.Parse(reader["x"]);
                                int Y28 = int.Parse(reader["y"]);
                                int Z28 = int.Parse(reader["z"]);
                                // The text is stored as written and is null when t is absent.
                                string textget = reader["t"];
                                objects.Add(new GameTextBox { POS = new Vector3(X28, Y28, Z28), uid = uidc, text = textget });
                                uidc++;
                                break;
                            case "water":
                                int X29 = int.Parse(reader["x"]);
                                int Y29 = int.Parse(reader["y"]);
                                int Z29 = int.Parse(reader["z"]);
                                objects.Add(new Water { POS = new Vector3(X29, Y29, Z29), uid = uidc });
                                uidc++;
                                break;
                            case "track":
                                int X30 = int.Parse(reader["x"]);
                                int Y30 = int.Parse(reader["y"]);
                                int Z30 = int.Parse(reader["z"]);
                                objects.Add(new Track { POS = new Vector3(X30, Y30, Z30), uid = uidc });
                                uidc++;
                                break;
                            case "trackpanel":
                                int X31 = int.Parse(reader["x"]);
                                int Y31 = int.Parse(reader["y"]);
                                int Z31 = int.Parse(reader["z"]);
                                objects.Add(new TrackPanel { POS = new Vector3(X31, Y31, Z31), uid = uidc });
                                uidc++;
                                break;
                            case "fire":
                                int X32 = int.Parse(reader["x"]);
                                int Y32 = int.Parse(reader["y"]);
                                int Z32 = int.Parse(reader["z"]);
                                objects.Add(new FirePanel { POS = new Vector3(X32, Y32, Z32), uid = uidc });
                                uidc++;
                                break;
                        }
                    }
                }
                // The Skybox is appended after all the elements and gets no uid here.
                objects.Add(new Skybox());
                // A new list holding the same references, so later adds to or removals from
                // objects don't change it.
                objectscopy = new List<PhysObj>(objects);
                reader.Close();
                // At level index 33 a Credits object is also added and the player is moved to (-4,
                // 2, 4); in editor mode that player is the cursor.
                if (currentlevel == 33)
                {
                    objects.Add(new Credits());
                    player.POS = new Vector3(-4, 2, 4);
                }
            }
        }
        /// <summary>
        /// Fills levels from levellist.xml, creates default scores.xml and times.xml when they are
        /// missing, then reads them into scores, progress and times. No list is cleared first, so a
        /// second call appends to the existing entries.
        /// </summary>
        public static void loadlevellist()
        {
            XmlReader reader = XmlReader.Create("levellist.xml");
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    // Each start element adds its name attribute in document order, and that
                    // position is the index that currentlevel uses.
                    levels.Add(reader["name"]);
                }
            }
            reader.Close();
            if (!File.Exists("scores.xml"))
            {
                // The default scores file has one lev element per level, each with score 999,
                // which the progress loop below treats as not recorded.
                using (XmlWriter save = XmlWriter.Create("scores.xml"))
                {
                    save.WriteStartDocument();
                    save.WriteStartElement("Scores");
                    for (int i = 0; i < levels.Count; i++)
                    {
                        save.WriteStartElement("lev");
                        save.WriteAttributeString("score", "999");
                        save.WriteEndElement();
                    }
                    save.WriteEndElement();
                    save.WriteEndDocument();
                    save.Close();
                }
            }
            if (!File.Exists("times.xml"))
            {
                // The default times file has one lev element per level, each with time 0.
                using (XmlWriter save = XmlWriter.Create("times.xml"))
                {
                    save.WriteStartDocument();
                    save.WriteStartElement("Times");
                    for (int i = 0; i < levels.Count; i++)
                    {
                        save.WriteStartElement("lev");
                        save.WriteAttributeString("time", "0");
                        save.WriteEndElement();
                    }
                    save.WriteEndElement();
                    save.WriteEndDocument();
                    save.Close();
                }
            }
            reader = XmlReader.Create("scores.xml");
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    if (reader.Name == "lev")
                    {
                        scores.Add(int.Parse(reader["score"]));
                    }
                }
            }
            reader.Close();
            // The loop starts at 1 and checks scores[i - 1], so only indices 0 to levels.Count - 2
            // are examined. For example, four levels with scores 12, 999, 30 and 5 add 0 and 2,
            // and index 3 is never checked. scores needs at least levels.Count - 1 entries.
            for (int i = 1; i < levels.Count; i++)
            {
                if (scores[i - 1] != 999)
                {
                    progress.Add(i - 1);
                    Console.WriteLine(i - 1);
                }
            }
            reader = XmlReader.Create("times.xml");
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    if (reader.Name == "lev")
                    {
                        // double.Parse uses the current culture, so a stored decimal separator
                        // must match it.
                        times.Add(double.Parse(reader["time"]));
                    }
                }
            }
            reader.Close();
        }
        /// <summary>
        /// Draws outlined text: four white copies offset one pixel diagonally, then a black copy on
        /// top at the exact position. The caller must already have begun the SpriteBatch.
        /// </summary>
        public static void drawstring(string text, Vector2 pos, SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(Resources.font, text,
new Vector2((float)pos.X + 1f, (float)pos.Y + 1f), Color.White);
            spriteBatch.DrawString(Resources.font, text,
    new Vector2((float)pos.X - 1f, (float)pos.Y + 1f), Color.White);
            spriteBatch.DrawString(Resources.font, text,
    new Vector2((float)pos.X - 1f, (float)pos.Y - 1f), Color.White);
            spriteBatch.DrawString(Resources.font, text,
    new Vector2((float)pos.X + 1f, (float)pos.Y - 1f), Color.White);
            spriteBatch.DrawString(Resources.font, text,
                new Vector2((float)pos.X, (float)pos.Y), Color.Black);
        }
        /// <summary>
        /// Places a label above an object. Its position is raised 2 units, projected with a view
        /// from CameraPosition toward the player, and centred by half the measured text width.
        /// player must be set.
        /// </summary>
        public static void drawstring2d(string text, PhysObj obj, SpriteBatch spriteBatch, GraphicsDevice graphicsDevice)
        {
            Matrix view = Matrix.CreateLookAt(CameraPosition, player.POS, CameraUp);
            Matrix proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Game1.aspectRatio, 1, 10000);
            Vector3 pos = obj.POS;
            pos.Y += 2;
            Vector3 screenPos = graphicsDevice.Viewport.Project(pos, proj, view, Matrix.Identity);
            float dp = Resources.font.MeasureString(text).X;
            spriteBatch.Begin();
            drawstring(text, new Vector2((float)(screenPos.X - dp/2), (float)screenPos.Y), spriteBatch);
            spriteBatch.End();
            // SpriteBatch leaves its own device states behind, so the 3D states that Draw relies
            // on are set again afterwards.
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
            graphicsDevice.DepthStencilState = DepthStencilState.Default;
        }
        public static void DrawLine(SpriteBatch spriteBatch, float width, Color color, Vector3 point1, Vector3 point2, GraphicsDevice graphicsDevice)
        {
            // Builds its view from CameraPosition looking at player.POS, as drawstring2d does,
            // rather than from the free camera's rotation.
            Matrix view = Matrix.CreateLookAt(CameraPosition, player.POS, CameraUp);
            Matrix proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Game1.aspectRatio, 1, 10000);
            Vector3 scpoint1 = graphicsDevice.Viewport.Project(point1, proj, view, Matrix.Identity);
            Vector3 scpoint2 = graphicsDevice.Viewport.Project(point2, proj, view, Matrix.Identity);
            // The sprite is rotated by the screen-space angle between the points and stretched by
            // their distance. For example, (100, 100) to (200, 200) gives about 0.785 rad and a
            // length of 141.4.
            float angle = (float)Math.Atan2(scpoint2.Y - scpoint1.Y, scpoint2.X - scpoint1.X);
            float length = Vector2.Distance(new Vector2(scpoint1.X, scpoint1.Y), new Vector2(scpoint2.X, scpoint2.Y));
            spriteBatch.Begin();
            // The line is drawn only when both endpoints lie strictly inside the screen; if either
            // end is off screen, nothing is drawn rather than a clipped line.
            if (scpoint1.X > 0 && scpoint1.Y > 0 && scpoint1.X < Game1.screensize.X && scpoint1.Y < Game1.screensize.Y
                && scpoint2.X > 0 && scpoint2.Y > 0 && scpoint2.X < Game1.screensize.X && scpoint2.Y < Game1.screensize.Y)
                spriteBatch.Draw(Resources.blank, new Vector2(scpoint1.X, scpoint1.Y), null, color,
                           angle, Vector2.Zero, new Vector2(length, width),
                           SpriteEffects.None, 0);
            spriteBatch.End();
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
            graphicsDevice.DepthStencilState = DepthStencilState.Default;
        }
    }
}
