/*
 * A non-solid panel that, on its first Update, sets its own cube's six rows to 6 and 1 in columns
 * 0 and 1. On collision it copies that pattern onto the cube at GameState.playspec.sides[1],
 * records a bounce PanelData there, and removes itself. It saves as a "bounce" element holding its
 * position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    class BouncePanel : Panel
    {
        /// <summary>
        /// The getter reports false whatever is assigned, while the setter still stores the value
        /// in the base.
        /// </summary>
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

        public override void Update(GameTime gameTime)
        {
            // The set flag makes this run once; the fresh 6x6 array leaves every entry zero except
            // the columns filled below.
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                // Cleared so the cube is rebuilt from the new side values.
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 6;
                cubeToDraw.sides[1, 0] = 6;
                cubeToDraw.sides[2, 0] = 6;
                cubeToDraw.sides[3, 0] = 6;
                cubeToDraw.sides[4, 0] = 6;
                cubeToDraw.sides[5, 0] = 6;
                cubeToDraw.sides[0, 1] = 1;
                cubeToDraw.sides[1, 1] = 1;
                cubeToDraw.sides[2, 1] = 1;
                cubeToDraw.sides[3, 1] = 1;
                cubeToDraw.sides[4, 1] = 1;
                cubeToDraw.sides[5, 1] = 1;
                set = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            base.Draw(spriteBatch, CameraPosition, graphicsDevice, effect);
           
        }
        public override void collide(Player player)
        {
            // This only acts when row 0 of the target cube is zero in both columns; otherwise the
            // collision does nothing and the panel stays.
            if (GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 0] == 0 && GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 1] == 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 0] = 6;
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 1] = 1;
                }
                GameState.playspec.panels[GameState.playspec.sides[1]] = new PanelData() { bounce = true };
                GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].isConstructed = false;
                // The panel leaves GameState.objects once its pattern has moved onto the target
                // cube.
                GameState.objects.Remove(this);
            }
        }
        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("bounce");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }

    }
}
