/*
 * Pushable crate that falls when unsupported, rests on crates, solid objects, the player or water,
 * and slides two units away from a player who walks into it. Each Update runs in order: fade-in,
 * and respawn after falling below the level bottom; one-time mesh setup from theme; a check of the
 * cell beyond the crate; support and water bobbing; then the push step. The static soundcount and
 * mustspeed are shared by all crates. Draw lifts the crate by the bob offset and uses fade as
 * alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    class Crate : PhysObj
    {
        ManualCube cubeToDraw = new ManualCube(new Vector3(0.9f, 0.9f, 0.9f), Vector3.Zero);
        /// <summary>
        /// Push direction: 0 none, 1 toward -X, 2 toward +X, 3 toward -Z, 4 toward +Z.
        /// </summary>
        byte moving = 0;
        int moved = 0;
        bool bob = false;
        double bobbletimer = 600;
        bool canpush = true;
        bool set = false;
        private bool bobup;
        private float yoffset;
        private byte bs;
        Vector3 origpos = Vector3.Zero;
        /// <summary>
        /// Alpha from 0 to 1; it is zeroed on respawn and raised 0.025 per update, so fading in
        /// takes about 40 updates.
        /// </summary>
        float fade = 1;
        /// <summary>
        /// Read only in the first Update's mesh setup, so it must be set before then; values other
        /// than 0 and 1 leave every side at zero.
        /// </summary>
        public byte theme { get { return bs; } set { bs = value; } }
        public override bool solid
        {
            get
            {
                return base.solid;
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
        public static byte soundcount = 0;
        /// <summary>
        /// Step multiplier: a push moves 0.25 units per update at 1 or 0.5 at 2; Update only ever
        /// raises it to 2.
        /// </summary>
        public static int mustspeed = 1;
        public override void Update(GameTime gameTime)
        {
            if (Player.speed > 1) mustspeed = 2;
            if (fade < 1)
            {
                trans = true;
                fade += 0.025f;
            }
            else
            {
                trans = false;
            }
            if (POS.Y < GameState.bottom - 5)
            {
                POS = origpos;
                Random rnd = new Random();
                fade = 0;
                for (int i = 0; i < 40; i++)
                {
                    // Next(-2, 2) excludes 2, so each value is -0.2, -0.1, 0 or 0.1. Times 30,
                    // this puts particles -6 to 3 units from origpos per axis, with the negated
                    // values as angle.
                    float rndx = rnd.Next(-2, 2) * 0.1f;
                    float rndz = rnd.Next(-2, 2) * 0.1f;
                    float rndy = rnd.Next(-2, 2) * 0.1f;
                    Vector3 craftpos = origpos;
                    craftpos.X += rndx * 30;
                    craftpos.Y += rndz * 30;
                    craftpos.Z += rndy * 30;
                    rndx *= -1;
                    rndz *= -1;
                    rndy *= -1;
                    GameState.objects.Add(new Particle() { texture = 3, texturey = 1, size = new Vector3(0.1f, 0.1f, 0.1f), lifespan = 450, POS = craftpos, angle = new Vector3(rndx, rndz, rndy) });
                }
                Resources.boxrespawn.Play();
            }
            if (!set)
            {
                origpos = POS;
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                if (theme == 0)
                {
                    cubeToDraw.sides[0, 0] = 3;
                    cubeToDraw.sides[1, 0] = 3;
                    cubeToDraw.sides[2, 0] = 3;
                    cubeToDraw.sides[3, 0] = 3;
                    cubeToDraw.sides[4, 0] = 3;
                    cubeToDraw.sides[5, 0] = 3;
                }
                if (theme == 1)
                {
                    cubeToDraw.sides[0, 0] = 0;
                    cubeToDraw.sides[1, 0] = 0;
                    cubeToDraw.sides[2, 0] = 2;
                    cubeToDraw.sides[3, 0] = 2;
                    cubeToDraw.sides[4, 0] = 1;
                    cubeToDraw.sides[5, 0] = 1;

                    cubeToDraw.sides[0, 1] = 6;
                    cubeToDraw.sides[1, 1] = 6;
                    cubeToDraw.sides[2, 1] = 6;
                    cubeToDraw.sides[3, 1] = 6;
                    cubeToDraw.sides[4, 1] = 6;
                    cubeToDraw.sides[5, 1] = 6;
                }
                set = true;
            }
            canpush = true;
            // slowminus is the cell beyond the crate on the side away from the player: player X 0
            // and crate X 4 give X 6. Axes where both match are not shifted.
            Vector3 slowminus = POS;
            
            if (GameState.player.POS.X < POS.X) slowminus.X += 2;
            if (GameState.player.POS.X > POS.X) slowminus.X -= 2;
            if (GameState.player.POS.Z < POS.Z) slowminus.Z += 2;
            if (GameState.player.POS.Z > POS.Z) slowminus.Z -= 2;
            foreach (PhysObj phys in GameState.objects)
            {
                PhysObj Object = phys;
                Rectangle RecT = new Rectangle((int)Object.POS.X, (int)Object.POS.Z, 2, 2);
                Rectangle RecT2 = new Rectangle((int)slowminus.X, (int)slowminus.Z, 2, 2);
                // A solid object or crate within 0.3 in Y there blocks pushing; if the player
                // matches both X and Z, slowminus equals POS and the crate blocks itself.
                if ((Object.solid || Object is Crate) && RecT.Intersects(RecT2) && Math.Abs(Object.POS.Y - slowminus.Y) < 0.3f)
                {
                    solid = true;
                    canpush = false;
                    break;
                }
            }

            // bob comes from the previous update's water check; the offset drifts 0.005 per update
            // and reverses every 600 ms.
            if (bob)
            {
                bobbletimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                if (bobbletimer <= 0)
                {
                    bobup = !bobup;
                    bobbletimer = 600;
                }
                if (bobup)
                {
                    yoffset += 0.005f;
                }
                else
                {
                    yoffset -= 0.005f;
                }
            }
            Vector3 glide = POS;
            bob = false;
            bool glideok = true;
            foreach (PhysObj phys in GameState.objects)
            {
                PhysObj Object = phys;
                Rectangle RecT = new Rectangle((int)Object.POS.X, (int)Object.POS.Z, 2, 2);
                Rectangle RecT2 = new Rectangle((int)glide.X, (int)glide.Z, 2, 2);
                // Support is a crate, solid object or player whose top lies within 0.3 of the
                // crate's Y; the crate snaps onto that top.
                if ((Object is Crate || Object.solid || Object is Player) && RecT.Intersects(RecT2) && Math.Abs((Object.POS.Y + Object.height) - glide.Y) < 0.3f)
                {
                    glideok = false;
                    glide.Y = (Object.POS.Y + Object.height);
                    break;
                }
                // Water holds the crate only when its Y is within 0.01 of the water's POS.Y, and
                // turns on bobbing.
                if (Object is Water && RecT.Intersects(RecT2) && Math.Abs((Object.POS.Y) - glide.Y) < 0.01f)
                {
                    glideok = false;
                    glide.Y = (Object.POS.Y);
                    bob = true;
                    break;
                }
            }
            // Unsupported crates drop 0.2 per update and cannot be pushed; falling from Y 4 onto a
            // top at 2 reaches about 2.2, which the 0.3 window snaps to 2.
            if (glideok)
            {
                glide.Y -= 0.2f; canpush = false;
            }
            POS = glide;
            Rectangle RecTC = new Rectangle((int)POS.X, (int)POS.Z, 2, 2);
            Rectangle RecP = new Rectangle((int)GameState.player.POS.X, (int)GameState.player.POS.Z, 2, 2);
            Vector3 CrateToGo = POS;
            if (moving == 1) CrateToGo.X -= (0.25f * mustspeed);
            if (moving == 2) CrateToGo.X += (0.25f * mustspeed);
            if (moving == 3) CrateToGo.Z -= (0.25f * mustspeed);
            if (moving == 4) CrateToGo.Z += (0.25f * mustspeed);
            // A pushable crate is non-solid only while the player is within 4.1 in Y, and a push
            // can only start while it is non-solid.
            if (canpush)
            {
                if (Math.Abs(GameState.player.POS.Y - POS.Y) < 4.1f)
                {
                    solid = false;
                }
                else
                {
                    solid = true;
                }
            }
            if (moving != 0)
            {
                moved += mustspeed;
                solid = true;
                canpush = false;
            }
            // moved ends the push at 8 or past it; with mustspeed 2 it goes 2, 4, 6, 8, while an
            // odd start goes on to 9.
            if (moved >= 8)
            {
                moving = 0;
                moved = 0;
                // Rounding the pre-step position replaces the last step: with mustspeed 1 from X
                // 4, the crate is at 5.75 after seven steps and the eighth rounds to 6.
                CrateToGo.X = (float)Math.Round(glide.X);
                CrateToGo.Z = (float)Math.Round(glide.Z);
            }
            if (moving == 0)
            {
                if (!solid && RecTC.Intersects(RecP) && Math.Abs(GameState.player.POS.Y - POS.Y) < 2)
                {
                    // Moves away from the player. The Z tests run last, so if both axes differ Z
                    // wins: player (5.5, 4.2) against crate (4, 4) gives 3.
                    if (GameState.player.POS.X > POS.X) moving = 1;
                    if (GameState.player.POS.X < POS.X) moving = 2;
                    if (GameState.player.POS.Z > POS.Z) moving = 3;
                    if (GameState.player.POS.Z < POS.Z) moving = 4;
                    if (soundcount == 0) Resources.Box1.Play();
                    if (soundcount == 1) Resources.Box2.Play();
                    if (soundcount == 2) Resources.Box3.Play();
                    if (soundcount == 3) Resources.Box4.Play();
                    soundcount++;
                }
            }

            if (soundcount == 4) soundcount = 0;
            // A push chosen this update only moves the crate from the next one, since CrateToGo
            // was computed before moving was set.
            POS = CrateToGo;
        }

        public override void abovecollide(Player player)
        {
            // Hands the crate's bob state and offset to the player, the same lift Draw applies to
            // the crate.
            player.bobble = bob;
            player.yoffset = yoffset;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Vector3 height = POS;
            height.Y += yoffset;
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateTranslation(height));
            Game1.cubeEffect.World = Matrix.CreateTranslation(height);
            effect.Parameters["alph"].SetValue(fade);
            effect.Parameters["nolight"].SetValue(true);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                pass.Apply();
            cubeToDraw.RenderToDevice(graphicsDevice);
            effect.Parameters["nolight"].SetValue(false);
            effect.Parameters["alph"].SetValue(1f);
        }

        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("crate");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("t", theme.ToString());
            writer.WriteEndElement();
        }
    }
}
