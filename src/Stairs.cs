/*
 * A solid stair object, 2 units tall, built from two box pieces that the first Update creates.
 * Draw sets blend, depth and culling state and orders the two pieces by their distance from the
 * camera, and save writes the object's position as an XML element.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    class Stairs : PhysObj
    {
        float locrotation;
        bool set = false;
        /// <summary>
        /// Each piece is 1 unit wide and one-third deep; its height and z offset grow by one-third
        /// per step.
        /// </summary>
        ManualCube[] cubesToDraw = new ManualCube[2];
        public float rotation
        {
            get { return locrotation; }
            set { locrotation = value; }
        }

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
            // Worked sizes: piece 0 is (1, 0.333, 0.333) at z 0.333, and piece 1 is (1, 0.666,
            // 0.333) at z 0.666. Every face gets column-0 value 6, except face 2, which gets 4.
            if (!set)
            {
                for (int i = 0; i < 2; i++)
                {
                    cubesToDraw[i] = new ManualCube(new Vector3(1f, 0.333f + i * 0.333f, 0.333f), new Vector3(0, 0f, 0.333f + i * 0.333f));
                    cubesToDraw[i].sides = new float[6, 6];
                    cubesToDraw[i].sides[0, 0] = 6;
                    cubesToDraw[i].sides[1, 0] = 6;
                    cubesToDraw[i].sides[2, 0] = 4;
                    cubesToDraw[i].sides[3, 0] = 6;
                    cubesToDraw[i].sides[4, 0] = 6;
                    cubesToDraw[i].sides[5, 0] = 6;
                }
                set = true;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            // With DepthRead, depth is tested but not written, so the order of the two pieces
            // decides how their blended colours overlap.
            graphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

            ManualCube [] CUBES = new ManualCube[2];
            // Farther piece first: if piece 0 is nearer the camera, piece 1 goes in slot 0.
            if (Vector3.Distance(GameState.CameraPosition, cubesToDraw[0].Position) < Vector3.Distance(GameState.CameraPosition, cubesToDraw[1].Position))
            {
                CUBES[0] = cubesToDraw[1];
                CUBES[1] = cubesToDraw[0];
            }
            else
            {
                CUBES[0] = cubesToDraw[0];
                CUBES[1] = cubesToDraw[1];
            }
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            // Saved under the element name "wall", not "stairs".
            writer.WriteStartElement("wall");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
