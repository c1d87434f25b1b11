/*
 * A solid minecart two units high that rides Track objects in 2-unit steps, carrying a Player or
 * Crate that stands exactly on its top. Each Update does the following in order: it positions a
 * looping 3D sound relative to GameState.playspec, bobs the model and finds the rider. When the
 * move timer fires it chooses a direction, then advances 1/7.5 unit per frame for 15 frames and
 * turns its yaw toward the travel axis. Player.gcanmove and playspec.nograv are switched around
 * the ride.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Cart actor class
    /// </summary>
    class Cart : PhysObj
    {
        public override bool solid
        {
            get
            {
                return true;
            }
            set
            {
                base.solid = value;
            }
        }

        public override float height
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Milliseconds until the next direction check: 1800 before the first check and 800 between
        /// later ones.
        /// </summary>
        double intervaltimer = 1800;
        /// <summary>
        /// dir 0 moves +X, 1 moves -Z, 2 moves +Z, 3 moves -X, and 5 means stopped.
        /// </summary>
        byte dir = 5;
        bool canmove = false;
        /// <summary>
        /// Frames left in the current step. A move sets it to 15, and 15 × 1/7.5 = 2 units, the
        /// same spacing at which tracks are searched.
        /// </summary>
        int tomove = 0;
        byte soundcount = 0;
        float yrot = 90;
        float xrot = 0;
        bool bobup = false;
        int bobbed = 0;
        float yoffset = 0;
        double bobtimer = 20;
        private bool set = false;
        PhysObj attached;
        public static AudioListener listener = new AudioListener();
        AudioEmitter emitter = new AudioEmitter();
        Cue cue = Game1.soundBank.GetCue("SSS_Object_Minecart_Loop");
        bool softset = false;
        bool played = false;

        public override void Update(GameTime gameTime)
        {
            // The cue starts only on the first Update. After that it is repositioned each frame,
            // restarted when it has stopped and no transition is running, and stopped while
            // controlkeys[9] is held.
            if (!set)
            {
                cue.Apply3D(listener, emitter);
                cue.Play();
                set = true;
            }
            emitter.Position = POS;
            Vector3 lp = GameState.playspec.POS;
            listener.Position = lp;
            cue.Apply3D(listener, emitter);
            if (!cue.IsPlaying && !TransitionHandler.transitioning)
            {
                cue = Game1.soundBank.GetCue("SSS_Object_Minecart_Loop");
                cue.Apply3D(listener, emitter);
                cue.Play();
            }
            if (Keyboard.GetState().IsKeyDown(Options.controlkeys[9]))
                cue.Stop(AudioStopOptions.Immediate);
            // Every 50 ms yoffset moves by 0.01, and after five such steps the direction flips, so
            // the model sways over a 0.05 span. The first step comes after 20 ms.
            bobtimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if (bobtimer <= 0)
            {
                if (bobup) yoffset += 0.01f; else yoffset -= 0.01f;
                bobbed++;
                bobtimer = 50;
            }
            if (bobbed == 5)
            {
                bobup = !bobup;
                bobbed = 0;
            }
            xrot--;
            intervaltimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            // intervaltimer keeps falling regardless, but canmove and the starting dir of 3 are
            // set only while GameState.player is a Player.
            if (GameState.player is Player)
            {
                if (intervaltimer <= 0)
                {
                    canmove = true;
                    intervaltimer = 800;
                }
                if (!softset)
                {
                    dir = 3;
                    softset = true;
                }
            }

            // Clears the nograv that last frame's Player rider set before scanning again, so it
            // stays true only while a Player is still exactly on top. A Player is not picked up
            // when the panel at playspec.sides[1] is antigrav.
            if (attached is Player) GameState.playspec.nograv = false;
            attached = null;
            foreach (PhysObj obj in GameState.objects)
            {
                PhysObj o = obj;
                Vector3 top = POS + new Vector3(0, 2, 0);
                if ((o is Player || o is Crate) && o.POS == top)
                {
                    if ((o is Player && GameState.playspec.panels[GameState.playspec.sides[1]].antigrav == false) || o is Crate)
                    {
                        attached = o;
                        if (attached is Player)
                        {
                            GameState.playspec.nograv = true;
                        }
                    }
                }
            }
            if (canmove)
            {
                // A Track 2 units away on the same level opens that way, and a solid object or
                // Crate there blocks it. The probes are then shifted 2 down, and a Player found
                // there also opens a way when the panel at playspec.sides[0] is a track.
                tomove = 15;
                canmove = false;
                bool up = false, left = false, right = false, down = false, hitup = false, hitleft = false, hitright = false, hitdown = false;
                foreach (PhysObj obj in GameState.objects)
                {
                    PhysObj o = obj;
                    Vector3 oup = POS + new Vector3(-2, 0, 0);
                    Vector3 oright = POS + new Vector3(2, 0, 0);
                    Vector3 ondown = POS + new Vector3(0, 0, 2);
                    Vector3 ondright = POS + new Vector3(0, 0, -2);

                    if (o is Track)
                    {
                        if (o.POS == oup)
                            left = true;
                        if (o.POS == oright)
                            right = true;
                        if (o.POS == ondright)
                            down = true;
                        if (o.POS == ondown)
                            up = true;
                    }

                    if (o.POS == oup && (o.solid || o is Crate))
                    {
                        hitleft = true;
                    }

                    if (o.POS == oright && (o.solid || o is Crate))
                    {
                        hitright = true;
                    }

                    if (o.POS == ondright && (o.solid || o is Crate))
                    {
                        hitdown = true;
                    }

                    if (o.POS == ondown && (o.solid || o is Crate))
                    {
                        hitup = true;
                    }

                    oup += new Vector3(0, -2, 0);
                    oright += new Vector3(0, -2, 0);
                    ondown += new Vector3(0, -2, 0);
                    ondright += new Vector3(0, -2, 0);

                    if (o is Player && GameState.playspec.panels[GameState.playspec.sides[0]].track)
                    {
                        if (o.POS == oup)
                            left = true;
                        if (o.POS == oright)
                            right = true;
                        if (o.POS == ondright)
                            down = true;
                        if (o.POS == ondown)
                            up = true;
                    }
                }
                if (hitup) up = false;
                if (hitright) right = false;
                if (hitdown) down = false;
                if (hitleft) left = false;
                bool move = false;
                // Keeps the current dir while its way is still open. Otherwise the reverse way is
                // ruled out and the other open ways are tried.
                if (dir != 5 && (dir != 3 || left) && (dir != 0 || right) && (dir != 1 || down) && (dir != 2 || up)) move = true;
                if (!move)
                {
                    if (dir == 3) right = false;
                    if (dir == 0) left = false;
                    if (dir == 1) up = false;
                    if (dir == 2) down = false;
                    // Later checks overwrite earlier ones, so preference runs right, then up, left
                    // and down. Example: heading -X with left blocked and both up and down open,
                    // right is cleared, down sets dir 1 and then up sets dir 2. With no way open,
                    // dir becomes 5.
                    while (!move)
                    {
                        if (down)
                        {
                            dir = 1;
                            move = true;
                        }
                        if (left)
                        {
                            dir = 3;
                            move = true;
                        }
                        if (up)
                        {
                            dir = 2;
                            move = true;
                        }
                        if (right)
                        {
                            dir = 0;
                            move = true;
                        }
                        if (move == false)
                        {
                            dir = 5;
                            break;
                        }
                    }
                }
            }
            if (tomove > 0)
            {
                if (!played)
                {
                    played = true;
                    soundcount++;
                }
                // While moving, a Crate rider is made solid and Player movement is locked. The
                // rider is placed 2 units above the cart's new position.
                if (attached is Crate) attached.solid = true;
                if (attached is Player) Player.gcanmove = false;
                Vector3 DesiredPOS = POS;
                if (dir == 1)
                    DesiredPOS.Z -= 1 / 7.5f;
                if (dir == 2)
                    DesiredPOS.Z += 1 / 7.5f;
                if (dir == 0)
                    DesiredPOS.X += 1 / 7.5f;
                if (dir == 3)
                    DesiredPOS.X -= 1 / 7.5f;
                if (attached != null) attached.POS = DesiredPOS + new Vector3(0, 2, 0); POS = DesiredPOS;
                tomove--;
            }
            else
            {
                played = false;
                if (attached is Crate) attached.solid = false;
                if (attached is Player) Player.gcanmove = true;
                // At rest, X and Z are rounded to whole numbers to remove the drift left by adding
                // 1/7.5 fifteen times, and the rider is realigned on top.
                Vector3 op = POS;
                op.X = (float)Math.Round(op.X);
                op.Z = (float)Math.Round(op.Z);
                if (attached != null) attached.POS = op + new Vector3(0, 2, 0); POS = op;
            }
            //max 4 sounds
            if (soundcount == 4) soundcount = 0;
            // Turns 4.5 degrees per frame until yrot reaches an angle that matches the travel
            // axis; because 4.5 divides 90, it lands exactly. Example: from 90, a Z move takes 20
            // frames to reach 0. From 0, an X move wraps to 355.5 and stops at 270.
            if ((dir == 0 || dir == 3) && (yrot != 270 && yrot != 90))
            {
                yrot -= 4.5f;
            }
            if ((dir == 1 || dir == 2) && (yrot != 180 && yrot != 0))
            {
                yrot -= 4.5f;
            }
            if (yrot > 360) yrot -= 360;
            if (yrot < 0) yrot += 360;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            // Builds its own view and projection, aimed from the camera at the player, then draws
            // the model yawed by yrot - 90 and raised by yoffset.
            Matrix view = Matrix.CreateLookAt(CameraPosition, GameState.player.POS, GameState.CameraUp);
            Matrix projection =
            Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45f), Game1.aspectRatio,
            1f, 10000f);
            Vector3 NewWhere = new Vector3();
            NewWhere = POS;
            NewWhere.Y += yoffset;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                pass.Apply();
            Resources.minecart.Draw(Matrix.CreateRotationY(MathHelper.ToRadians(yrot  - 90)) 
                * Matrix.CreateTranslation(NewWhere), view, projection);
        }

        public override void abovecollide(Player player)
        {
            // Passes the bob offset to a Player on top so it sways with the cart.
            player.bobble = true;
            player.yoffset = yoffset;
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("cart");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
