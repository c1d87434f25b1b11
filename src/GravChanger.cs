using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Floor pad that turns gravity over when the player comes onto it. It flips once per
    /// arrival: the player has to leave the pad before it flips again.
    /// </summary>
    class GravChanger : Panel
    {
        private bool ontop = false;
        private bool lastontop = false;

        public override bool solid
        {
            get { return false; }
            set { base.solid = value; }
        }

        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                for (int i = 0; i < 6; i++)
                {
                    cubeToDraw.sides[i, 0] = 5;
                    cubeToDraw.sides[i, 1] = 3;
                }
                set = true;
            }
            // collide sets lastontop while the player stands here; once it stops, the next
            // arrival flips again.
            if (!lastontop)
                ontop = false;
            lastontop = false;
        }

        public override void collide(Player player)
        {
            if (!ontop)
            {
                // Gravity, the camera's up and its height flip together, as leaving a level and
                // death set all three back.
                Player.gravity = -Player.gravity;
                GameState.CameraUp = -GameState.CameraUp;
                Player.camy = -Player.camy;
                if (Player.gravity.Y > 0)
                    Resources.flipreverse.Play();
                else
                    Resources.flipnormal.Play();
            }
            ontop = true;
            lastontop = true;
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("gravchanger");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
