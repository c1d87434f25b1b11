/*
 * A non-solid panel object: on its first Update it gives its own cube the pair 7 and 1 on every
 * face. On collision it turns a world cube into a fire panel and removes itself. Update and
 * collide share no state; collide works on the GameState.playspec entry chosen by sides[1], and
 * save writes the position as a fire element.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml;
namespace Six_Sided_Sanctuary
{
    class FirePanel : Panel
    {
        public override bool solid {get{return false;}set{base.solid = value;}}
        public override void Update(GameTime gameTime){
            // The set flag makes this face setup run only once, on the first Update, instead of
            // every frame.
            if(!set){
                cubeToDraw.sides = new float[6,6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0,0] = 7;
                cubeToDraw.sides[1,0] = 7;
                cubeToDraw.sides[2,0] = 7;
                cubeToDraw.sides[3,0] = 7;
                cubeToDraw.sides[4,0] = 7;
                cubeToDraw.sides[5,0] = 7;
                cubeToDraw.sides[0,1] = 1;
                cubeToDraw.sides[1,1] = 1;
                cubeToDraw.sides[2,1] = 1;
                cubeToDraw.sides[3,1] = 1;
                cubeToDraw.sides[4,1] = 1;
                cubeToDraw.sides[5,1] = 1;
                set = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect){
            base.Draw(spriteBatch,CameraPosition,graphicsDevice,effect);
        }
        public override void collide(Player player){
            // Acts only while the first face of the cube at playspec.sides[1] still holds 0 and 0,
            // so a cube already given 7 and 1 is left alone.
            if(GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0,0] == 0 && GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0,1] == 0){
                for(int i = 0; i < 6; i++){
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i,0] = 7;
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[i,1] = 1;
                }
                GameState.playspec.panels[GameState.playspec.sides[1]] = new PanelData(){fire = true};
                GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].isConstructed = false;
                // Removing itself from GameState.objects means the conversion happens once, and
                // Player.moving is then reset to lastmoved.
                GameState.objects.Remove(this);
                Player.moving = Player.lastmoved;
            }
        }
        public override void save(XmlWriter writer){
            writer.WriteStartElement("fire");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
