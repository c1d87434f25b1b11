/*
 * A large backdrop cube that follows the player and sits 2.5 above the player's position on every
 * Update. Its texture is chosen once, on the first Update, from the current level number. Draw
 * temporarily switches the shared effects, the static ManualCube.size and the culling mode, then
 * sets them all back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Six_Sided_Sanctuary
{
    class Skybox : PhysObj
    {
        public override bool solid {get{return false;}set{base.solid = value;}}
        ManualCube cubeToDraw = new ManualCube(new Vector3(96,96,96), Vector3.Zero);
        private bool set = false;
        Texture2D tex = Resources.skybox;
        public override float height{get{return 2f;}}
        public override bool trans{get{return false;}set{base.trans = value;}}
        public override void Update(GameTime gameTime){
            Vector3 pos = GameState.player.POS;
            pos.Y += 2.5f;
            POS = pos;
            if(!set){
                // The listed level numbers use the second skybox texture, and any other level
                // keeps the first.
                if(GameState.currentlevel == 27 || GameState.currentlevel == 25 || GameState.currentlevel == 24 || GameState.currentlevel == 23 || GameState.currentlevel == 22 || GameState.currentlevel == 31){
                    tex = Resources.skybox2;
                }
                cubeToDraw.sides = new float[6,6];
                cubeToDraw.isConstructed = false;
                // Every face starts at 0 and 0. Only face 3's second value and face 2's first
                // value become 1.
                for(int i = 0; i < 6; i++){
                    cubeToDraw.sides[i,0] = 0;
                    cubeToDraw.sides[i,1] = 0;
                }
                cubeToDraw.sides[3,1] = 1;
                cubeToDraw.sides[2,0] = 1;
                set = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect){
            graphicsDevice.RasterizerState = RasterizerState.CullClockwise;
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateTranslation(POS));
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(tex);
            effect.Parameters["nolight"].SetValue(true);
            Game1.cubeEffect.Texture = tex;
            // ManualCube.size is static, so this 640 by 640 value is set back to 32 by 32 before
            // any other cube draws.
            ManualCube.size = new Vector2(640, 640);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            // Rendering happens once, after the loop has applied every pass, so the cube is drawn
            // with the state of the last pass.
            cubeToDraw.RenderToDevice(graphicsDevice);
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
            Game1.cubeEffect.Texture = Resources.cubeTexture;
            effect.Parameters["nolight"].SetValue(false);
            ManualCube.size = new Vector2(32, 32);
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
        }
    }
}
