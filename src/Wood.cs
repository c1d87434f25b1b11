/*
 * Defines a wood panel: a Panel whose mesh holds 2 in column 0 and 3 in column 1 on every side. On
 * contact with a blank face, it writes those values onto the playspec face selected by
 * playspec.sides[1], marks that face solid, and removes itself. It saves as a wood element holding
 * only its position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    class Wood : Panel
    {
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

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                // Column 0 is 2 here, where Panel and Velcro use 0.
                cubeToDraw.sides[(int)Sides.Bottom, 0] = 2;
                cubeToDraw.sides[(int)Sides.Top, 0] = 2;
                cubeToDraw.sides[(int)Sides.Front, 0] = 2;
                cubeToDraw.sides[(int)Sides.Back, 0] = 2;
                cubeToDraw.sides[(int)Sides.Left, 0] = 2;
                cubeToDraw.sides[(int)Sides.Right, 0] = 2;
                for (int i = 0; i < 6; i++) cubeToDraw.sides[i, 1] = 3;
                set = true;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            base.Draw(spriteBatch, CameraPosition, graphicsDevice, effect);
        }

        public override void collide(Player player)
        {
            // Only a face with 0 in both columns of its first row is overwritten. A face already
            // holding other values, such as velcro's 0 and 3, is left alone and the wood stays.
            if (GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0,0]==0&&GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0,1]==0)
            {
                for (int i = 0; i < 6; i++)
                {
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 0] = 2;
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 1] = 3;
                }
                // A new PanelData with solid set replaces any earlier entry. Removing this object
                // afterward means the transfer happens only once.
                GameState.playspec.panels[GameState.playspec.sides[1]] = new PanelData { solid = true };
                GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].isConstructed = false;
                GameState.objects.Remove(this);
            }
        }
        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("wood");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
