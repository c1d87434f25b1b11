/*
 * Flat tile object. Its first Update lifts it by 0.001 and fills its face values. Its Draw
 * switches both cube effects to the lilly texture for its own cube and then puts the shared cube
 * texture back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    class lilly : PhysObj
    {
        ManualCube cubeToDraw = new ManualCube(new Vector3(1, 0, 1), new Vector3(0, 0.7f, 0));
        bool set = false;
        public override bool trans
        {
            get { return true; }
            set { base.solid = value; }
        }
        Vector3 velocity = new Vector3(0,0,0);
        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                // The 0.001 lift happens once, behind the set flag, so the object is not raised
                // again on later frames.
                POS = POS + new Vector3(0, 0.001f, 0);
                cubeToDraw.sides = new float[6, 6];
                int r = GameState.rand.Next(0, 8);
                int r2 = GameState.rand.Next(0, 2);
                r = 0;
                r2 = 0;
                // The top face (index 2) gets 0 in both columns; all the other faces get 7 in
                // both.
                cubeToDraw.sides[2, 0] = r;
                cubeToDraw.sides[2, 1] = r2;

                cubeToDraw.sides[0, 1] = 7;//North
                cubeToDraw.sides[1, 1] = 7;//South
                cubeToDraw.sides[3, 1] = 7;//East
                cubeToDraw.sides[4, 1] = 7;//West
                cubeToDraw.sides[5, 1] = 7;//Bottom

                cubeToDraw.sides[0, 0] = 7;//North
                cubeToDraw.sides[1, 0] = 7;//South
                cubeToDraw.sides[3, 0] = 7;//East
                cubeToDraw.sides[4, 0] = 7;//West
                cubeToDraw.sides[5, 0] = 7;//Bottom

                set = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            // The texture must be set before the passes are applied for the draw to use it.
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.lilly);
            Game1.cubeEffect.Texture = Resources.lilly;
            foreach (var pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }

            cubeToDraw.RenderToDevice(graphicsDevice);

            // Restoring cubeTexture afterwards keeps objects drawn later from inheriting the lilly
            // texture.
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
            Game1.cubeEffect.Texture = Resources.cubeTexture;
        }
    }
}
