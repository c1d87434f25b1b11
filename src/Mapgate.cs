using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    //Sections of the game connected by map gates which pass on the information that the player is in a certain region which shows that section on the overworld map.
    public class Mapgate : PhysObj
    {
        public ManualCube cubeToDraw = new ManualCube(new Vector3(1, 1, 0), Vector3.Zero);
        public bool set = false;
        private float sunk = 0f;
        private byte _section;
        public float yrot;

        public byte section
        {
            get { return _section; }
            set { _section = value; }
        }

        public override bool solid
        {
            get
            {
                // The gate blocks movement only until its section is in the player's progress
                // list.
                if (!GameState.progress.Contains(section))
                    return true;
                else
                    return false;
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
                return 2f;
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

        //Normal update
        public override void Update(GameTime gameTime)
        {
            // Side values are set once; isConstructed is cleared so the cube rebuilds its geometry
            // with the new sides.
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;

                for (int i = 0; i < 6; i++)
                {
                    cubeToDraw.sides[i, 0] = 7;
                    cubeToDraw.sides[i, 1] = 2;
                }
                set = true;
            }

            if (GameState.progress.Contains(section))
            {
                // Sinks 0.02 per update until 2.0 in total, about 100 updates, which matches the
                // reported height of 2. Sinking is paused while editing, and save adds the sunk
                // depth back, so the gate's saved position is not the sunk one.
                if (sunk < 2.0f && !GameState.editing)
                {
                    sunk += 0.02f;
                    Vector3 newpos = POS;
                    newpos.Y -= 0.02f;

                    POS = newpos;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Vector3 drawpos = POS;

            //Draw stand or door amalgamation thing
            Game1.cubeEffect.LightingEnabled = false;
            // The rotation is applied before the translation, so the gate turns about its own
            // centre and is then placed at POS.
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(MathHelper.ToRadians(yrot)) * Matrix.CreateTranslation(drawpos));

            // Lighting is turned off only for this draw and turned back on afterwards, so later
            // objects are still lit.
            effect.Parameters["nolight"].SetValue(true);

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }

            cubeToDraw.RenderToDevice(graphicsDevice);
            Game1.cubeEffect.LightingEnabled = true;
            effect.Parameters["nolight"].SetValue(false);
        }

        public override void collide(Player player)
        {
        }

        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("mapg");

            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", (POS.Y + sunk).ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("r", yrot.ToString());
            // The section is written as its byte value; the other attributes use the current
            // culture's number format.
            writer.WriteAttributeString("s", section.ToString());

            writer.WriteEndElement();
        }
    }
}
