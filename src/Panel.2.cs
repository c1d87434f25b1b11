/*
 * Defines two pickup objects, TrackPanel and Swift, which behave the same way apart from the
 * values they write and the flag they set. Each builds its own display cube on the first Update
 * and is never solid, so the player can pass into it. On collision it copies its face values onto
 * the player's cube entry chosen by GameState.playspec.sides[1] and records a PanelData flag
 * there. This only happens when that entry's first face holds 0 in both columns, after which the
 * pickup removes itself from GameState.objects. save writes its kind and position as one XML
 * element.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    class TrackPanel : Panel
    {
        /// <summary>
        /// Always reports not solid; the setter still writes the base field, which this getter
        /// ignores.
        /// </summary>
        public override bool solid
        {
            get { return false; }
            set { base.solid = value; }
        }
        public override void Update(GameTime gameTime)
        {
            // set guards one-time setup. It creates a fresh 6x6 array with every face's first
            // value 1 and second value 3, and clears isConstructed so the cube rebuilds from the
            // new values.
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                for (int i = 0; i < 6; i++)
                {
                    cubeToDraw.sides[i, 0] = 1;
                }
                for(int i = 0; i < 6; i++)
                    cubeToDraw.sides[i, 1] = 3;
                set = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            base.Draw(spriteBatch, CameraPosition, graphicsDevice, effect);
        }
        public override void collide(Player player)
        {
            // Acts only when the target entry's first face has 0 in both columns; otherwise the
            // panel stays in the level untouched.
            if (GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 0] == 0 && GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 1] == 0)
            {
                for (int i = 0; i < 6; i++) { 
                        GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 0] = 1;
                        GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 1] = 3;
                }
                // Replacing the PanelData records the track flag for that entry, and clearing
                // isConstructed makes the changed values show.
                GameState.playspec.panels[GameState.playspec.sides[1]] = new PanelData() { track=true};
                GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].isConstructed = false;
                // Removing itself makes the pickup single-use.
                GameState.objects.Remove(this);
            }
        }
        public override void save(XmlWriter writer)
        {
            // Saved as a trackpanel element with only its position.
            writer.WriteStartElement("trackpanel");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }

    class Swift : Panel
    {
        public override bool solid
        {
            get { return false; }
            set { base.solid = value; }
        }
        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                // Same setup as TrackPanel, except every face's first value is 4.
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                    cubeToDraw.sides[0, 0] = 4;
                    cubeToDraw.sides[1, 0] = 4;
                    cubeToDraw.sides[2, 0] = 4;
                    cubeToDraw.sides[3, 0] = 4;
                    cubeToDraw.sides[4, 0] = 4;
                    cubeToDraw.sides[5, 0] = 4;
                
                for(int i = 0; i < 6; i++)
                    cubeToDraw.sides[i, 1] = 3;
                set = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            base.Draw(spriteBatch, CameraPosition, graphicsDevice, effect);
        }
        public override void collide(Player player)
        {
            // Same test and removal as TrackPanel, but it writes 4 and 3 and sets the swift flag.
            if (GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 0] == 0 && GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 1] == 0)
            {
                for (int i = 0; i < 6; i++) { 
                        GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 0] = 4;
                        GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i, 1] = 3;
                }
                GameState.playspec.panels[GameState.playspec.sides[1]] = new PanelData() { swift=true};
                GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].isConstructed = false;
                GameState.objects.Remove(this);
            }
        }
        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("swift");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
