/*
 * Carries a player or crate standing exactly on top two units in the direction set by yrot, while
 * playing a positioned looping sound and an animated texture strip. Each Update refreshes the 3D
 * sound. While idle, it releases and grid-snaps any previous rider and waits for a new one; once a
 * rider is attached, it moves 0.05 units per update for forty steps. The cube mesh and the audio
 * listener are static and shared by all conveyors.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    class Conveyor : PhysObj
    {
        /// <summary>
        /// Shared by every conveyor, so the sides written by any instance in Update are the ones
        /// all instances render.
        /// </summary>
        public static ManualCube cubeToDraw = new ManualCube(new Vector3(1, 0.9f, 1), Vector3.Zero);
        public int yrot;
        byte anim = 0;
        public static AudioListener listener = new AudioListener();
        bool locsolid = true;
        public override bool solid
        {
            get
            {
                return locsolid;
            }
            set
            {
                locsolid = value;
            }
        }
        public override float height
        {
            get
            {
                return 2;
            }
        }
        PhysObj attached = null;
        /// <summary>
        /// Steps taken in the current carry; 40 or more means idle, and 40 steps of 0.05 add up to
        /// the two-unit tile width.
        /// </summary>
        byte moves = 40;
        double intervaltimer = 300;
        AudioEmitter emitter = new AudioEmitter();
        Cue cue = Game1.soundBank.GetCue("SSS_Object_Conveyor_Loop");
        bool set = false;
        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                emitter.Position = POS;
                cue.Apply3D(listener, emitter);
                cue.Play();
                set = true;
            }
            Vector3 listenerpos = GameState.playspec.POS;
            listener.Position = listenerpos;
            cue.Apply3D(listener, emitter);
            if (moves >= 40)
            {
                // Rounding X and Z clears float drift from the 0.05 steps, leaving the rider on
                // whole coordinates.
                if (attached != null)
                {
                    Vector3 temppos = attached.POS;
                    temppos.X = (float)Math.Round(temppos.X);
                    temppos.Z = (float)Math.Round(temppos.Z);
                    attached.POS = temppos;
                }
                if (attached is Player) Player.gcanmove = true;
                attached = null;
                Vector3 above = POS;
                above.Y += 2;
                foreach (PhysObj phys in GameState.objects)
                {
                    PhysObj Object = phys;
                    // Needs exact equality with the point two units above, so a rider off by any
                    // fraction is ignored.
                    if (Object.POS == above && (Object is Player || Object is Crate))
                    {
                        // Counts down once per matching object per update; after about 300 ms of
                        // standing here it attaches the rider and resets to 300.
                        intervaltimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (intervaltimer <= 0)
                        {
                            if (Object.POS == above && (Object is Player || Object is Crate))
                            {
                                attached = Object;
                                moves = 0;
                                intervaltimer = 300;
                            }
                        }
                    }
                }
            }


            // Advances the strip one frame whenever animtimer is at most 1, wrapping 31 back to 0;
            // clearing isConstructed makes the cube rebuild from the new sides.
            if (GameState.animtimer <= 1)
            {
                anim++;
                if (anim > 31) anim = 0;
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.sides[0, 0] = 0;
                cubeToDraw.sides[1, 0] = 0;
                cubeToDraw.sides[2, 0] = anim;
                cubeToDraw.sides[3, 0] = 0;
                cubeToDraw.sides[4, 0] = 0;
                cubeToDraw.sides[5, 0] = 0;
                cubeToDraw.sides[0, 1] = 0;
                cubeToDraw.sides[1, 1] = 0;
                cubeToDraw.sides[2, 1] = 0;
                cubeToDraw.sides[3, 1] = 0;
                cubeToDraw.sides[4, 1] = 0;
                cubeToDraw.sides[5, 1] = 0;
                cubeToDraw.isConstructed = false;
            }
            if (attached != null && GameState.player is Player)
            {
                if (attached is Player) Player.gcanmove = false;
                Vector3 tempmove = attached.POS;
                // yrot 0 moves along +X, 90 along -Z, 180 along -X and 270 along +Z; any other
                // value leaves tempmove unchanged.
                if (yrot == 0) tempmove.X += 0.05f;
                if (yrot == 90) tempmove.Z -= 0.05f;
                if (yrot == 180) tempmove.X -= 0.05f;
                if (yrot == 270) tempmove.Z += 0.05f;
                bool good = true;
                foreach (PhysObj phys in GameState.objects)
                {
                    PhysObj Object = phys;
                    // Blocking uses 2x2 XZ boxes from truncated positions and an exactly equal Y.
                    // Intersects is strict, so a step to X 2.05 (box from 2) is not blocked by an
                    // object at X 4 on the same Z.
                    Rectangle RecT = new Rectangle((int)Object.POS.X, (int)Object.POS.Z, 2, 2);
                    Rectangle RecT2 = new Rectangle((int)tempmove.X, (int)tempmove.Z, 2, 2);
                    if (Object != attached && Object.solid && RecT.Intersects(RecT2) && Object.POS.Y == tempmove.Y)
                    {
                        good = false;
                        break;
                    }
                }
                // When blocked, the rider stays attached and moves does not advance, so the step
                // is retried.
                if (good)
                {
                    if (attached is Crate) attached.solid =true;
                    attached.POS = tempmove;
                    moves++;
                }
            }
            if(GameState.leavelevel) cue.Stop(AudioStopOptions.Immediate);
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(MathHelper.ToRadians(yrot)) * Matrix.CreateTranslation(POS));
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.conveyoranim);
            Game1.cubeEffect.Texture = Resources.conveyoranim;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                pass.Apply();
            cubeToDraw.RenderToDevice(graphicsDevice);
            // Restores the default cube texture so later draws do not use the conveyor strip.
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
            Game1.cubeEffect.Texture = Resources.cubeTexture;
        }

        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("conveyor");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("r", yrot.ToString());
            writer.WriteEndElement();
        }
    }
}
