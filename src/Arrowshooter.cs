/*
 * A solid block two units high that spawns an Arrow every 300 ms of game time, passing each one
 * its own position, its facing and itself as parent. The first Update also paints its cube: every
 * row's first slot becomes 12, and then the row chosen by facing becomes 13. save writes the
 * position and facing under an arrowshooter element.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    class ArrowShooter : PhysObj
    {
        ManualCube cubeToDraw = new ManualCube(new Vector3(1, 1, 1), Vector3.Zero);
        public byte facing = 0;
        bool set = false;
        float interval = 300;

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

        public override void Update(GameTime gameTime)
        {
            // Counts down by the frame's elapsed milliseconds. At zero or below it adds one arrow
            // and resets the timer to 300, so even a long frame yields a single arrow.
            interval -= gameTime.ElapsedGameTime.Milliseconds;
            if (interval <= 0)
            {
                GameState.objects.Add(new Arrow() { POS = POS, facing = facing, parent = this });
                interval = 300;
            }
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 12;
                cubeToDraw.sides[1, 0] = 12;
                cubeToDraw.sides[2, 0] = 12;
                cubeToDraw.sides[3, 0] = 12;
                cubeToDraw.sides[4, 0] = 12;
                cubeToDraw.sides[5, 0] = 12;
                set = true;
                // Facing 0, 1, 2 and 3 mark rows 4, 5, 1 and 0. Any other facing leaves every row
                // at 12.
                if (facing == 0) cubeToDraw.sides[4, 0] = 13;
                if (facing == 1) cubeToDraw.sides[5, 0] = 13;
                if (facing == 2) cubeToDraw.sides[1, 0] = 13;
                if (facing == 3) cubeToDraw.sides[0, 0] = 13;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                pass.Apply();

            cubeToDraw.RenderToDevice(graphicsDevice);
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("arrowshooter");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("f", facing.ToString());
            writer.WriteEndElement();
        }
    }
}
