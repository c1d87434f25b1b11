/*
 * Lift platform that rises while the player stands on it and sinks back when left alone. Its
 * lowest height is taken from the starting Y on the first Update, and its highest comes from max.
 * abovecollide raises the platform and the player by 0.1 per call, while Update lowers it by 0.1
 * per call unless abovecollide ran since the previous Update. A companion arrow object is added to
 * the global object list once, follows two units above the platform, and shows which way it is
 * moving.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    class Elevator : PhysObj
    {
        private bool set = false;
        ManualCube cubeToDraw = new ManualCube(new Vector3(1, 0, 1),
                               new Vector3(0, 1.1f, 0));
        Vector3 pos;
        public float max
        {
            get;
            set;
        }
        public float min
        {
            get;
            set;
        }
        //if ever something is on top call it move up, then it resets every update
        private bool moving = false;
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
        public override bool trans
        {
            get
            {
                return true;
            }
            set
            {
                base.trans = value;
            }
        }
        public override Vector3 POS
        {
            get
            {
                return pos;
            }
            set
            {
                pos = value;
            }
        }

        public override float height
        {
            get
            {
                return 2;
            }
        }
        
        private ElevatorArrow elevarrow = new ElevatorArrow();
        private float yrot = 0;
        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                // min is not saved; it is rebuilt from the Y the platform holds on its first
                // Update.
                min = pos.Y;
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 5;
                cubeToDraw.sides[1, 0] = 5;
                cubeToDraw.sides[2, 0] = 5;
                cubeToDraw.sides[3, 0] = 5;
                cubeToDraw.sides[4, 0] = 5;
                cubeToDraw.sides[5, 0] = 5;

                cubeToDraw.sides[0, 1] = 5;
                cubeToDraw.sides[1, 1] = 5;
                cubeToDraw.sides[2, 1] = 5;
                cubeToDraw.sides[3, 1] = 5;
                cubeToDraw.sides[4, 1] = 5;
                cubeToDraw.sides[5, 1] = 5;
                set = true;
                GameState.objects.Add(elevarrow);
            }
            elevarrow.POS = this.POS + new Vector3(0, 2, 0);
            // moving is true here only if abovecollide ran after the last Update, and it is
            // cleared right after, so a single frame without contact starts the descent. Example:
            // with min 4 and max 6, climbing takes 20 ridden updates and returning takes 20 idle
            // ones.
            if (!moving && pos.Y > min)
            {
                pos.Y -= .1f;
                elevarrow.up = false;
            }
            moving = false;
            yrot++;
        }
        public override void abovecollide(Player player)
        {
            moving = true;
            if (pos.Y < max)
            {
                pos.Y += .1f;
                Vector3 tempplayerpos = player.POS;
                // Pins the rider to the platform top, two units above pos, so the player is
                // carried up with it.
                tempplayerpos.Y = pos.Y + 2;
                player.POS = tempplayerpos;
                elevarrow.up = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Matrix View = Matrix.CreateLookAt(CameraPosition, GameState.player.POS, GameState.CameraUp);
            Matrix Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Game1.aspectRatio, 1, 10000);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            cubeToDraw.RenderToDevice(graphicsDevice);
        }

        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("elevator");
            writer.WriteAttributeString("x", this.POS.X.ToString());
            writer.WriteAttributeString("y", this.POS.Y.ToString());
            writer.WriteAttributeString("z", this.POS.Z.ToString());
            writer.WriteAttributeString("max", this.max.ToString());
            writer.WriteEndElement();
        }
    }
}
