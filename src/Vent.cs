/*
 * Models a solid vent block, two units tall, that pushes the player upward and runs a looping
 * sound and particle stream while active. abovecollide sets an upward force on the player on every
 * call and switches the vent on. Update keeps the vent on only while GameState.playspec shares its
 * X and Z; otherwise it plays a start sound and stops the loop. While on, Update restarts a
 * randomly chosen loop whenever none is playing and adds zero or one particle per frame above the
 * block. The loop instance is registered in Game1.seinstances and stopped during transitions or
 * when leaving the level.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    class Vent : PhysObj
    {
        /// <summary>
        /// Unit cube drawn for the block; its face values are chosen by theme in the first Update.
        /// </summary>
        ManualCube cubeToDraw = new ManualCube(new Vector3(1, 1, 1), Vector3.Zero);
        public override bool solid
        {
            get { return true; }
            set { base.solid = value; }
        }
        /// <summary>
        /// Height 2 is also used to find an object stacked directly on top.
        /// </summary>
        public override float height
        {
            get
            {
                return 2f;
            }
        }
        /// <summary>
        /// set marks one-time face setup as done. on is true from the player's landing until
        /// playspec moves off the vent's column.
        /// </summary>
        bool set = false, on = false;
        SoundEffectInstance effectinst;
        /// <summary>
        /// theme picks the face values (0 or 1; other values leave all faces at 0). lower marks
        /// that a theme-0 vent has switched to its covered top.
        /// </summary>
        public byte theme = 0; bool lower = false;
        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                if (theme == 0)
                {
                    cubeToDraw.sides[0, 0] = 6;//North
                    cubeToDraw.sides[1, 0] = 6;//South
                    cubeToDraw.sides[2, 0] = 3;//Top
                    cubeToDraw.sides[2, 1] = 2;
                    cubeToDraw.sides[3, 0] = 6;//East
                    cubeToDraw.sides[4, 0] = 6;//West
                    cubeToDraw.sides[5, 0] = 6;//Bottom
                }
                if (theme == 1)
                {
                    cubeToDraw.sides[0, 0] = 3;//North
                    cubeToDraw.sides[1, 0] = 3;//South
                    cubeToDraw.sides[2, 0] = 2;//Top
                    cubeToDraw.sides[3, 0] = 3;//East
                    cubeToDraw.sides[4, 0] = 3;//West
                    cubeToDraw.sides[5, 0] = 3;//Bottom
                    
                    cubeToDraw.sides[0, 1] = 5;
                    cubeToDraw.sides[1, 1] = 5;
                    cubeToDraw.sides[3, 1] = 5;
                    cubeToDraw.sides[4, 1] = 5;
                    cubeToDraw.sides[5, 1] = 5;
                }
                set = true;
            }
            // Keeps the current loop instance in Game1.seinstances; a newly created instance is
            // added here on the next frame.
            if (!Game1.seinstances.Contains(effectinst))
                Game1.seinstances.Add(effectinst);
            // Only X and Z are compared, so the vent stays on while the player rises above it but
            // switches off once they leave its column.
            if (on && (GameState.playspec.POS.X != POS.X || GameState.playspec.POS.Z != POS.Z))
            {
                on = false;
                Random rand2 = new Random();
                int sound = rand2.Next(0, 3);
                if (sound == 0)
                    Resources.Ventstart1.Play();
                if (sound == 1)
                    Resources.Ventstart2.Play();
                if (sound == 2)
                    Resources.Ventstart3.Play();

                if(effectinst != null)
                effectinst.Stop();
            }
            // Stopped covers both the loop stopped on leaving and any other stop. The old instance
            // is unregistered and disposed before a new random loop replaces it.
            if (on && (effectinst == null || effectinst.State == SoundState.Stopped))
            {
                if (effectinst != null)
                {
                    Game1.seinstances.Remove(effectinst);
                    effectinst.Dispose();
                }
                Random rand2 = new Random();
                int sound = rand2.Next(0, 3);
                if (sound == 0)
                    effectinst = Resources.Ventloop1.CreateInstance();
                if (sound == 1)
                    effectinst = Resources.Ventloop2.CreateInstance();
                if (sound == 2)
                    effectinst = Resources.Ventloop3.CreateInstance();
                effectinst.IsLooped = true;
                effectinst.Play();
            }

            if (on)
            {
                Random rand = new Random();
                Vector3 pos = POS; pos += new Vector3(0, 2, 0);
                // Next(0, 2) gives 0 or 1, so at most one particle spawns per frame. Offsets from
                // Next(-3, 3)/10 fall between -0.3 and 0.2.
                int r2 = rand.Next(0, 2);
                for (int i = 0; i < r2; i++)
                {
                    Vector3 ppos = pos; ppos += new Vector3((float)rand.Next(-3, 3) / 10, (float)rand.Next(-3, 3) / 10, (float)rand.Next(-3, 3) / 10);
                    byte target = 2; byte ty = 0; float angx = (float)rand.Next(-2, 2) / 100; float angy = 0.1f; float angz = (float)rand.Next(-2, 2) / 100; float rspd = (float)rand.Next(-2, 2); int size = rand.Next(20, 42);
                    // Half the particles use texture 0 with texturey 1; the rest use texture 2
                    // with texturey 0.
                    if (rand.Next(0, 2) == 1)
                    {
                        target = 0; ty = 1;
                    }
                    GameState.objects.Add(new Particle { size = new Vector3(size, size, size), rot = new Vector3(0, rspd, 0), lifespan = 900, twod = true, texture = target, texturey = ty, POS = ppos, angle = new Vector3(angx, angy, angz) });
                }
            }
            if ((TransitionHandler.transitioning || GameState.leavelevel) && effectinst != null)
                effectinst.Stop();
            // A theme-0 vent checks for a Wall, Water or Vent whose position is exactly height
            // above its own. For example, a vent at y 0 with a wall at y 2 switches its top face's
            // second value from 2 to 1 and rebuilds once, after which lower stops the scan.
            if (!lower && theme == 0)
            {
                foreach (PhysObj ph in GameState.objects)
                {
                    if ((ph is Wall || ph is Water || ph is Vent) && (ph.POS - new Vector3(0, height, 0)) == POS)
                    {
                        cubeToDraw.sides[0, 0] = 6;//North
                        cubeToDraw.sides[1, 0] = 6;//South
                        cubeToDraw.sides[2, 0] = 3;//Top
                        cubeToDraw.sides[2, 1] = 1;
                        cubeToDraw.sides[3, 0] = 6;//East
                        cubeToDraw.sides[4, 0] = 6;//West
                        cubeToDraw.sides[5, 0] = 6;//Bottom
                        cubeToDraw.isConstructed = false;
                        lower = true;
                    }
                }
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            // The passes are applied with whatever texture the effect already holds, and then the
            // cube is drawn.
            foreach (var pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            cubeToDraw.RenderToDevice(graphicsDevice);
        }
        public override void abovecollide(Player player)
        {
            // Replaces the player's force with a fixed upward push of 0.55 on every call, not just
            // the first.
            player.force = new Vector3(0, .55f, 0);
            Random rand = new Random();
            // The start sound plays and on is set only on the change from off to on.
            if (!on){
            int sound = rand.Next(0, 2);
            if (sound == 0)
                Resources.Ventstart1.Play();
            if (sound == 1)
                Resources.Ventstart2.Play();
            if (sound == 2)
                Resources.Ventstart3.Play();
            on = true;}
            Vector3 pos = POS; pos += new Vector3(0, 1, 0);
            // Each call spawns 15 to 39 particles one unit above the vent's position.
            for (int count = rand.Next(15, 40), i = 0; i < count; i++)
            {
                Vector3 ppos = pos; ppos += new Vector3((float)rand.Next(-3,3)/10,(float)rand.Next(-3, 3) / 10, (float)rand.Next(-3, 3) / 10);
                float angx = (float)rand.Next(-2, 2) / 100; float angy = 0.1f; float angz = (float)rand.Next(-2, 2) / 100;
                GameState.objects.Add(new Particle { lifespan = 900,twod = true,texture=2,POS = ppos, angle = new Vector3(angx, angy, angz) });
            }
        }
        public override void save(XmlWriter writer)
        {
            // Saved with its position and its theme in attribute t.
            writer.WriteStartElement("vent");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("t", theme.ToString());
            writer.WriteEndElement();
        }
    }
}
