using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Overlay of the credits level: the lines scroll up the 640x480 screen and start again from
    /// the bottom once they have left the top.
    /// </summary>
    class Credits : PhysObj
    {
        string[] lines = { "Credits", "", "Thank you for playing!" };
        float scroll = 480;

        /// <summary>
        /// Always reports transparent; a value that is set only reaches the base.
        /// </summary>
        public override bool trans
        {
            get { return true; }
            set { base.trans = value; }
        }

        public override void Update(GameTime gameTime)
        {
            scroll -= (float)gameTime.ElapsedGameTime.TotalSeconds * 40;
            // With three lines the wrap happens below -87, once the last line has risen past the
            // top; starting from 480, one pass takes about 14 seconds.
            if (scroll < -lines.Length * 29)
                scroll = 480;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, Game1.screenstretchmatrix);
            for (int i = 0; i < lines.Length; i++)
            {
                float x = 320 - Resources.font.MeasureString(lines[i]).X / 2;
                GameState.drawstring(lines[i], new Vector2(x, scroll + i * 29), spriteBatch);
            }
            spriteBatch.End();
            // SpriteBatch.Begin changed these states, so they are set back for the depth-tested 3D
            // drawing.
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
            graphicsDevice.DepthStencilState = new DepthStencilState() { DepthBufferEnable = true, DepthBufferWriteEnable = true };
        }
    }
}
