/*
 * Static textured block, 16 units on each side, that is always solid and turns see-through on a
 * fixed set of levels. Its face tiles come from texcords, which are copied into the drawn cube on
 * the first Update, so texcords must be assigned before that call. Draw renders the block with
 * lighting off and may flip face culling first, and save writes the position and the six tile
 * pairs back out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    class Bigblock : PhysObj
    {
        private ManualCube cubeToDraw = new ManualCube(new Vector3(16, 16, 16),
                                        Vector3.Zero);
        /// <summary>
        /// Six rows of two tile indices, one row per cube face; rows 0 to 5 and columns 0 and 1 are
        /// read, so a smaller array throws on the first Update.
        /// </summary>
        public byte[,] texcords
        {
            get;
            set;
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
        public override bool trans
        {
            get
            {
                // Transparency depends only on the current level number, not on any value stored
                // through the setter.
                if(GameState.currentlevel==32||GameState.currentlevel==33||GameState.currentlevel==29||GameState.currentlevel==1)                
                    return true;
                return false;
            }
            set
            {
                base.trans = value;
            }
        }
        private bool set = false;
        public override void Update(GameTime gameTime)
        {
            
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                for (int i = 0; i < 6; i++)
                {
                    cubeToDraw.sides[i, 0] = texcords[i, 0];
                    cubeToDraw.sides[i, 1] = texcords[i, 1];
                }
                // A tile of (4, 1) on face 2 flattens the cube to zero height and lifts it 1.1
                // units, so it draws as a single plane.
                if (texcords[2, 0] == 4 && texcords[2, 1] == 1)
                {
                    cubeToDraw.Size = new Vector3(16, 0, 16);
                    cubeToDraw.Position = new Vector3(0,1.1f, 0); 
                }
                set = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            // With the block at Y 4 and full size 16, the threshold is (4 + 16) / 2 = 10, so a
            // player at Y 8 gets clockwise culling; a flattened block uses (4 + 0) / 2 = 2.
            if(GameState.player.POS.Y<(POS.Y+cubeToDraw.Size.Y)/2||GameState.currentlevel==15)
            graphicsDevice.RasterizerState = RasterizerState.CullClockwise;
            effect.Parameters["nolight"].SetValue(true);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            effect.Parameters["nolight"].SetValue(false);
            cubeToDraw.RenderToDevice(graphicsDevice);
            // Restores the default culling so the change above does not carry over to later draws.
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
        }

        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("bigwall");
            writer.WriteAttributeString("x", this.POS.X.ToString());
            writer.WriteAttributeString("y", this.POS.Y.ToString());
            writer.WriteAttributeString("z", this.POS.Z.ToString());
            for (int i = 0; i < 6; i++)
            {
                writer.WriteAttributeString("texcox" + i, this.texcords[i, 0].ToString());
                writer.WriteAttributeString("texcoy" + i, this.texcords[i, 1].ToString());
            }
            writer.WriteEndElement();
        }
    }
}
