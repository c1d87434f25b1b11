/*
 * A floor track tile that can be walked through and is drawn as transparent. Each frame it picks
 * its face values and its Y rotation from the neighbouring track tiles. Update scans every object
 * for Track tiles exactly 2 units away along X or Z, then works through straight, corner, T and
 * cross cases in turn. Draw lowers the tile just below its position and rotates it by the chosen
 * angle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Six_Sided_Sanctuary
{
    public class Track : PhysObj
    {
        /// <summary>
        /// A flat cube (height 0); faces 2 and 3 carry the values that change with the neighbours.
        /// </summary>
        public ManualCube cubeToDraw = new ManualCube(new Vector3(1f, 0, 1f), Vector3.Zero);
        public bool set = false;
        float yrot = 0;

        public override bool solid
        {
            get
            {
                return false;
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

        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                // One-time setup: column 1 becomes 1 on all six faces and column 0 becomes 1 on
                // faces 2 and 3, then the cube rebuilds.
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[2, 0] = 1;
                cubeToDraw.sides[3, 0] = 1;
                for (int i = 0; i < 6; i++)
                {
                    cubeToDraw.sides[i, 1] = 1;
                }
                set = true;
            }
            bool up = false, down = false, left = false, right = false;
            // The scan runs over the whole object list for each track tile, so the cost grows with
            // the object count times the number of tracks. Matching uses exact Vector3 equality,
            // so only tiles placed on the 2-unit grid are found.
            foreach (PhysObj p in GameState.objects)
            {
                Vector3 pos = POS + new Vector3(-2, 0, 0);
                Vector3 pos2 = POS + new Vector3(2, 0, 0);

                Vector3 pos3 = POS + new Vector3(0, 0, -2);
                Vector3 pos4 = POS + new Vector3(0, 0, 2);

                if (p is Track)
                {
                    if (p.POS == pos) left = true;
                    if (p.POS == pos2) right = true;
                    if (p.POS == pos3) up = true;
                    if (p.POS == pos4) down = true;
                }
            }

            yrot = 0;
            // A horizontal-only run turns 270 degrees. Vertical-only runs, and tiles with no
            // neighbours, keep rotation 0.
            if ((left || right) && !up && !down)
                yrot = MathHelper.ToRadians(270);
            // Column 1 of faces 2 and 3 is reset to 2 every frame, so a T value of 7 from an
            // earlier frame does not stay once the T case no longer matches.
            cubeToDraw.sides[2, 1] = 2;
            cubeToDraw.sides[3, 1] = 2;
            // The checks run in order and later ones overwrite earlier ones: corner, then T, then
            // cross. Example with up, left and right: the right&up check sets 270 degrees, and the
            // T check then sets faces to 3/7 but keeps 270.
            if (up && left)
            {
                cubeToDraw.sides[2, 0] = 2;
                cubeToDraw.sides[3, 0] = 2;
                cubeToDraw.isConstructed = false;
            }
            if (left && down)
            {
                cubeToDraw.sides[2, 0] = 2;
                cubeToDraw.sides[3, 0] = 2;
                cubeToDraw.isConstructed = false;
                yrot = MathHelper.ToRadians(90);
            }
            if (right && up)
            {
                cubeToDraw.sides[2, 0] = 2;
                cubeToDraw.sides[3, 0] = 2;
                cubeToDraw.isConstructed = false;
                yrot = MathHelper.ToRadians(270);
            }
            if (right && down)
            {
                cubeToDraw.sides[2, 0] = 2;
                cubeToDraw.sides[3, 0] = 2;
                cubeToDraw.isConstructed = false;
                yrot = MathHelper.ToRadians(180);
            }
            if (up && left && right)
            {
                cubeToDraw.sides[2, 0] = 3;
                cubeToDraw.sides[3, 0] = 3;
                cubeToDraw.sides[2, 1] = 7;
                cubeToDraw.sides[3, 1] = 7;
                cubeToDraw.isConstructed = false;
            }
            if(right && up && down)
            {
                cubeToDraw.sides[2, 0] = 3;
                cubeToDraw.sides[3, 0] = 3;
                cubeToDraw.sides[2, 1] = 7;
                cubeToDraw.sides[3, 1] = 7;
                yrot = MathHelper.ToRadians(180);
                cubeToDraw.isConstructed = false;
            }
            if (right && left && down)
            {
                cubeToDraw.sides[2, 0] = 3;
                cubeToDraw.sides[3, 0] = 3;
                cubeToDraw.sides[2, 1] = 7;
                cubeToDraw.sides[3, 1] = 7;
                yrot = MathHelper.ToRadians(90);
                cubeToDraw.isConstructed = false;
            }
            if (up && left && down)
            {
                cubeToDraw.sides[2, 0] = 3;
                cubeToDraw.sides[3, 0] = 3;
                cubeToDraw.sides[2, 1] = 7;
                cubeToDraw.sides[3, 1] = 7;
                yrot = MathHelper.ToRadians(0);
                cubeToDraw.isConstructed = false;
            }
            // All four neighbours: column-0 value 12 at 270 degrees. Column 1 keeps the 7 set by
            // the T checks above.
            if (up && left && right && down)
            {
                cubeToDraw.sides[2, 0] = 12;
                cubeToDraw.sides[3, 0] = 12;
                cubeToDraw.isConstructed = false;
                yrot = MathHelper.ToRadians(270);
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Vector3 pos = POS;
            // Lowers the tile 0.98 so it sits just above the floor below its position.
            pos.Y -= 0.98f;
            // Lighting is switched off for this draw only and turned back on after rendering, so
            // later objects are still lit.
            Game1.cubeEffect.LightingEnabled = false;
            // Rotation comes before translation, so the tile turns about its own centre before it
            // is moved into place.
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(yrot) * Matrix.CreateTranslation(pos));
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            cubeToDraw.RenderToDevice(graphicsDevice);
            Game1.cubeEffect.LightingEnabled = true;
        }

        /// <summary>
        /// Walking over a track tile does nothing here.
        /// </summary>
        public override void collide(Player player)
        {

        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("track");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
