/*
 * An interactive shop block: standing on it opens a six-slot menu over the entries of
 * GameState.playspec.sides. There the player highlights an entry, swaps its PanelData with a held
 * panel, and closes the menu, which rotates the sides array. Update reads input and animates the
 * slot icons, while Draw renders the menu and also applies the highlight to the world cubes, so
 * sel, prevsel and savedside are shared by both methods. A bobbing marker floats above the block.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml;
namespace Six_Sided_Sanctuary
{
    class Shop : PhysObj
    {
        private bool set = false;
        private bool up = false;
        private KeyboardState previousState;
        public override bool solid {get{return true;}set{base.solid = value;}}
        Vector3 pos = new Vector3();
        public override Vector3 POS{get{return pos;}set{pos = value;}}
        public override float height{get{return 2f;}}
        public override void Update(GameTime gameTime){
            // While the menu is open the player can't move, and keys are compared with
            // previousState so a held key counts once.
            if(showmenu){
                Player.gcanmove = false;
                KeyboardState newState = Keyboard.GetState();
                if(newState.IsKeyDown(Options.controlkeys[2]) && !previousState.IsKeyDown(Options.controlkeys[2])){
                    // The guard keeps the byte sel from wrapping below 0; with the check below,
                    // sel stays within 0 to 5, one value per entry of playspec.sides.
                    if(sel > 0)
                        sel--;
                }
                if(newState.IsKeyDown(Options.controlkeys[3]) && !previousState.IsKeyDown(Options.controlkeys[3])){
                    if(sel < 5)
                        sel++;
                }
                // Closing has no edge check. Slot icons go back to their start at x -64, so the
                // next opening animates them in again.
                if(newState.IsKeyDown(Keys.LeftShift)){
                    paneldraw[0] = new Vector2(-64,176);
                    paneldraw[1] = new Vector2(-64,176);
                    paneldraw[2] = new Vector2(-64,240);
                    paneldraw[3] = new Vector2(-64,240);
                    paneldraw[4] = new Vector2(-64,304);
                    paneldraw[5] = new Vector2(-64,304);
                    // If the last highlighted cube still shows the highlight pair 1 and 0, its
                    // saved pair is written back before closing.
                    if(GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].sides[0,0] == 1 && GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].sides[0,1] == 0){
                        for(int i = 0; i < 6; i++){
                            GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].sides[i,0] = savedside.X;
                            GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].sides[i,1] = savedside.Y;
                        }
                    }
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].isConstructed = false;
                    // A copy is needed because the assignments below overwrite values they still
                    // read. Only indices 0, 1, 4 and 5 move: for entries a to f, negative gravity
                    // Y gives f, e, c, d, a, b and otherwise e, f, c, d, b, a.
                    int[] temp = new int[6] {GameState.playspec.sides[0], GameState.playspec.sides[1], GameState.playspec.sides[2], GameState.playspec.sides[3], GameState.playspec.sides[4], GameState.playspec.sides[5]};
                    if(Player.gravity.Y < 0){
                        GameState.playspec.sides[4] = temp[0];
                        GameState.playspec.sides[5] = temp[1];
                        GameState.playspec.sides[1] = temp[4];
                        GameState.playspec.sides[0] = temp[5];
                    }
                    else{
                        GameState.playspec.sides[0] = temp[4];
                        GameState.playspec.sides[1] = temp[5];
                        GameState.playspec.sides[4] = temp[1];
                        GameState.playspec.sides[5] = temp[0];
                    }
                    showmenu = false;
                    Player.moving = Player.lastmoved;
                    Player.gcanmove = true;
                }
                if(newState.IsKeyDown(Keys.Space) && !previousState.IsKeyDown(Keys.Space)){
                    // Each swap restarts the slot animation from 32 pixels below each target in
                    // panelpos.
                    paneldraw[0] = new Vector2(224,176);
                    paneldraw[1] = new Vector2(288,176);
                    paneldraw[2] = new Vector2(224,240);
                    paneldraw[3] = new Vector2(352,240);
                    paneldraw[4] = new Vector2(352,304);
                    paneldraw[5] = new Vector2(288,304);
                    // si is the icon for the panel being picked up: the 16 by 16 source at 32,0
                    // when solid, otherwise empty.
                    Rectangle si = new Rectangle(0,0,0,0);
                    if(GameState.playspec.panels[GameState.playspec.sides[sel]].solid)
                        si = new Rectangle(32,0,16,16);
                    PanelData temppan = heldpanel;
                    heldpanel = GameState.playspec.panels[GameState.playspec.sides[sel]];
                    GameState.playspec.panels[GameState.playspec.sides[sel]] = temppan;
                    // held is replaced only after this loop, so the selected cube gets the
                    // previously held icon on all six faces. A source at 32,0 gives 2 and 0, and
                    // an empty held gives 0 and 0. This also overwrites the highlight pair, so
                    // savedside isn't restored onto this cube later.
                    for(int i = 0; i < 6; i++){
                        GameState.playspec.cubeToDraw[GameState.playspec.sides[sel]].sides[i,0] = held.X / 16;
                        GameState.playspec.cubeToDraw[GameState.playspec.sides[sel]].sides[i,1] = held.Y / 16;
                    }
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[sel]].isConstructed = false;
                    held = si;
                }
                previousState = newState;
                priority = true;
                // Each icon moves toward panelpos at up to 300 units a second, capped by the
                // remaining distance to avoid overshoot. At 60 frames a second the step truncates
                // to 5. The inequality check avoids normalizing a zero vector.
                for(int i = 0; i < 6; i++){
                    Vector2 pos1 = panelpos[i];
                    if(pos1 != paneldraw[i]){
                        Vector2 travel = new Vector2(pos1.X - paneldraw[i].X, pos1.Y - paneldraw[i].Y);
                        travel.Normalize();
                        travel = Vector2.Multiply(travel, (int)Math.Min(Vector2.Distance(paneldraw[i], pos1), 300f * gameTime.ElapsedGameTime.TotalSeconds));
                        paneldraw[i].X += travel.X;
                        paneldraw[i].Y += travel.Y;
                    }
                }
            }
            // One-time setup of the shop cube's faces, each slot's on-screen target and each
            // icon's off-screen start.
            if(!set){
                cubeToDraw.sides = new float[6,6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0,0] = 4;
                cubeToDraw.sides[1,0] = 4;
                cubeToDraw.sides[2,0] = 7;
                cubeToDraw.sides[3,0] = 4;
                cubeToDraw.sides[4,0] = 4;
                cubeToDraw.sides[5,0] = 4;
                cubeToDraw.sides[2,1] = 2;
                panelpos[0] = new Vector2(224,144);
                panelpos[1] = new Vector2(288,144);
                panelpos[2] = new Vector2(224,208);
                panelpos[3] = new Vector2(352,208);
                panelpos[4] = new Vector2(352,272);
                panelpos[5] = new Vector2(288,272);
                paneldraw[0] = new Vector2(-64,176);
                paneldraw[1] = new Vector2(-64,176);
                paneldraw[2] = new Vector2(-64,240);
                paneldraw[3] = new Vector2(-64,240);
                paneldraw[4] = new Vector2(-64,304);
                paneldraw[5] = new Vector2(-64,304);
                set = true;
            }
            // floaty swings between -10 and 10, one step per Update. Draw adds floaty times 0.01,
            // so the marker bobs between 1.9 and 2.1 above POS.
            if(up)
                floaty++;
            else
                floaty--;
            if(floaty == 10 || floaty == -10)
                up = !up;
        }
        public override void abovecollide(Player player){
            showmenu = true;
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect){
            Matrix view = Matrix.CreateLookAt(CameraPosition, GameState.player.POS, GameState.CameraUp);
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45f), Game1.aspectRatio, 1f, 10000f);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                cubeToDraw.RenderToDevice(graphicsDevice);
            }
            Vector3 pospos = POS;
            pospos.Y += 2 + floaty * .01f;
            Vector3 worldposition = graphicsDevice.Viewport.Project(pospos, projection, view, Matrix.Identity);
            spriteBatch.Begin();
            // The 16 pixel offsets center the 32 by 32 marker on the projected point above the
            // block.
            spriteBatch.Draw(Resources.particles, new Rectangle((int)worldposition.X - 16, (int)worldposition.Y - 16, 32, 32), new Rectangle(0, 16, 32, 32), Color.White);
            if(showmenu){
                int counter = 0;
                foreach(Vector2 draw in paneldraw){
                    // The selected slot uses the ui frame at 0,64. Solid panels add an icon inset
                    // by 16 pixels.
                    if(sel == counter){
                        spriteBatch.Draw(Resources.ui, new Rectangle((int)draw.X, (int)draw.Y, 64, 64), new Rectangle(0, 64, 64, 64), Color.White);
                    }
                    else{
                        spriteBatch.Draw(Resources.ui, new Rectangle((int)draw.X, (int)draw.Y, 64, 64), new Rectangle(0, 0, 64, 64), Color.White);
                    }
                    Rectangle source = new Rectangle(0,0,0,0);
                    if(GameState.playspec.panels[GameState.playspec.sides[counter]].solid)
                        source = new Rectangle(32,0,16,16);
                    if(source.Width > 0)
                        spriteBatch.Draw(Resources.cubeTexture, new Rectangle((int)draw.X + 16, (int)draw.Y + 16, 32, 32), source, Color.White);
                    counter++;
                }
                // When the selection changes, the old cube gets its saved pair back if it still
                // shows 1 and 0. The new cube's pair is then saved, and all its faces get 1 and 0.
                // prevsel starts at 1 and sel at 0, so the first menu frame highlights entry 0.
                if(prevsel != sel){
                    if(GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].sides[0,0] == 1 && GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].sides[0,1] == 0){
                        for(int i = 0; i < 6; i++){
                            GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].sides[i,0] = savedside.X;
                            GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].sides[i,1] = savedside.Y;
                        }
                    }
                    savedside.X = GameState.playspec.cubeToDraw[GameState.playspec.sides[sel]].sides[0,0];
                    savedside.Y = GameState.playspec.cubeToDraw[GameState.playspec.sides[sel]].sides[0,1];
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[prevsel]].isConstructed = false;
                    for(int i = 0; i < 6; i++){
                        GameState.playspec.cubeToDraw[GameState.playspec.sides[sel]].sides[i,0] = 1;
                        GameState.playspec.cubeToDraw[GameState.playspec.sides[sel]].sides[i,1] = 0;
                    }
                    GameState.playspec.cubeToDraw[GameState.playspec.sides[sel]].isConstructed = false;
                    prevsel = sel;
                }
                spriteBatch.DrawString(Resources.bigmenu, "Holding:", new Vector2(16, 4), Color.White);
                spriteBatch.Draw(Resources.cubeTexture, new Rectangle(20, 40, 32, 32), held, Color.White);
            }
            spriteBatch.End();
            // SpriteBatch.End leaves its own device states, so the 3D states are set back for
            // later draws.
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
            graphicsDevice.DepthStencilState = new DepthStencilState(){DepthBufferEnable = true};
        }
        public override void save(XmlWriter writer){
            writer.WriteStartElement("shop");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
        ManualCube cubeToDraw = new ManualCube(new Vector3(1,1,1), Vector3.Zero);
        int floaty = 0;
        Vector2[] panelpos = new Vector2[6];
        Vector2[] paneldraw = new Vector2[6];
        byte sel = 0;
        Vector2 savedside = new Vector2(0,0);
        /// <summary>
        /// prevsel is the entry whose cube carries the highlight, and savedside is that cube's pair
        /// from before.
        /// </summary>
        int prevsel = 1;
        PanelData heldpanel = new PanelData();
        /// <summary>
        /// held is the cubeTexture source for heldpanel's icon, and it stays empty when that panel
        /// isn't solid.
        /// </summary>
        Rectangle held = new Rectangle(0,0,0,0);
        bool showmenu = false;
    }
}
