/*
 * A Panel that nothing collides with; when touched, it copies its cube pattern onto the cube
 * GameState.playspec keeps at index playspec.sides[1] and then removes itself. On its first Update
 * it sets the first two columns of its own cube's six rows to 3. collide writes the same pattern
 * to the playspec cube, swaps the matching panels entry for an antigrav PanelData and drops the
 * object from GameState.objects. save writes the position under an antigrav element.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    class Antigrav : Panel
    {
        /// <summary>
        /// Reads always return false, so this object never blocks anything; writes still reach the
        /// base.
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
            // Runs once, since set then stays true. Clearing isConstructed makes the cube rebuild
            // from the new values.
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 3;
                cubeToDraw.sides[1, 0] = 3;
                cubeToDraw.sides[2, 0] = 3;
                cubeToDraw.sides[3, 0] = 3;
                cubeToDraw.sides[4, 0] = 3;
                cubeToDraw.sides[5, 0] = 3;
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
            // Acts only while both leading entries of row 0 are 0. After it writes 3 there the
            // check fails, so the change is not applied twice.
            if (GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 0] == 0 && GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 1] == 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 0] = 3;
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 1] = 3;
                }
                GameState.playspec.panels[GameState.playspec.sides[1]] = new PanelData() { antigrav = true };
                GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].isConstructed = false;
                GameState.objects.Remove(this);
            }
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("antigrav");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
