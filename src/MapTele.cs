/*
 * Map portal that shows a level's status and sends the player into that level when they stand on
 * it and press the action input. Update builds the cube faces once. For theme 0 it also rebuilds
 * them whenever the timer runs out, stepping an 18-frame animation and picking the plate's tile
 * row by whether the level's score differs from 999. collide marks the player as on top for a
 * single Update. Draw renders the animated plate for theme 0, or three spinning stacked plates
 * with a small cube above for theme 1, plus an info panel while the player is on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    public class Maptele : PhysObj
    {
        /// <summary>
        /// Flat base plate. The next two plates sit 0.2 and 0.4 above it, and cubeToDraw2 is a 0.4
        /// cube at 1.3; all of them are drawn around dpos.
        /// </summary>
        public ManualCube cubeToDraw = new ManualCube(new Vector3(1, 0, 1),
                                       Vector3.Zero);
        public ManualCube cubeToDraw3 = new ManualCube(new Vector3(1, 0, 1),
                                       new Vector3(0, .2f, 0));
        public ManualCube cubeToDraw4 = new ManualCube(new Vector3(1, 0, 1),
                                       new Vector3(0, .4f, 0));
        public ManualCube cubeToDraw2 = new ManualCube(new Vector3(.4f, .4f, .4f),
                               new Vector3(0, 1.3f, 0));
        private bool ontop = false;
        /// <summary>
        /// Starts at 300 ms, but the first Update runs the theme 0 setup anyway because set is
        /// false; after that, frames step each time 150 ms has run out.
        /// </summary>
        private double animtimer=300;
        /// <summary>
        /// Current animation frame, written into the tile column of faces 2 and 3; it wraps from 17
        /// back to 0.
        /// </summary>
        private byte anim=0;
        /// <summary>
        /// Ensures levelid is added to GameState.progress at most once per portal object.
        /// </summary>
        private bool completed = false;
        public bool set = false;
        private float rot = 0;
        private float rot2 = 0;
        private float rot3 = 0;
        private float yrot;
        public byte levelid
        {
            get;
            set;
        }
        public byte theme
        {
            get;
            set;
        }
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
        public override bool trans
        {
            get
            {
                return true;
            }
            set
            {
                base.trans = value;
            }
        }
        Vector3 dpos = new Vector3(0, 0, 0);
        public override void Update(GameTime gameTime)
        {
            animtimer -= gameTime.ElapsedGameTime.TotalMilliseconds;

            if (!set)
            {
                // The drawing position sits 0.98 below POS and is captured only while set is still
                // false.
                dpos = POS;
                dpos.Y -= .98f;
            }
            #region theme checker
            if (!set && theme == 1)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw2.sides = new float[6, 6];
                cubeToDraw3.sides = new float[6, 6];
                cubeToDraw4.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw2.isConstructed = false;
                cubeToDraw3.isConstructed = false;
                cubeToDraw4.isConstructed = false;
                cubeToDraw2.sides[0, 0] = 3;
                cubeToDraw2.sides[1, 0] = 3;
                cubeToDraw2.sides[2, 0] = 3;
                cubeToDraw2.sides[3, 0] = 3;
                cubeToDraw2.sides[4, 0] = 3;
                cubeToDraw2.sides[5, 0] = 3;
                for (int i = 0; i < 6; i++)
                {
                    cubeToDraw.sides[i, 1] = 6;
                    cubeToDraw3.sides[i, 1] = 6;
                    cubeToDraw4.sides[i, 1] = 6;
                    cubeToDraw3.sides[i, 0] = 3;
                    cubeToDraw4.sides[i, 0] = 4;

                    cubeToDraw.sides[i, 0] = 5;
                }
                // Level 18 gives the top cube tile (3, 5) on every face except faces 2 and 3,
                // which get (2, 0).
                if (levelid == 18)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        cubeToDraw2.sides[i, 0] = 3;
                        cubeToDraw2.sides[i, 1] = 5;
                    }
                    cubeToDraw2.sides[2, 0] = 2;
                    cubeToDraw2.sides[2, 1] = 0;
                    cubeToDraw2.sides[3, 0] = 2;
                    cubeToDraw2.sides[3, 1] = 0;
                }
                // Level 32 turns the top cube into a zero-height plane with tile (4, 1) on faces 2
                // and 3.
                if (levelid == 32)
                {
                    cubeToDraw2.Size = new Vector3(.4f, 0, .4f);
                    cubeToDraw2.sides[2, 0] = 4;
                    cubeToDraw2.sides[2, 1] = 1;
                    cubeToDraw2.sides[3, 0] = 4;
                    cubeToDraw2.sides[3, 1] = 1;
                }
                set = true;
            }
            if ((!set || animtimer <= 0) && theme == 0)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[2, 0] = anim;
                cubeToDraw.sides[3, 0] = anim;
                anim++;
                if (anim == 18)
                    anim = 0;
                for (int i = 0; i < 6; i++)
                {
                    // A score of 999 picks tile row 0, and any other value picks row 1 and records
                    // the level as completed. levelid must be at least 1, since 0 would index
                    // scores at -1.
                    if (GameState.scores[levelid - 1] != 999)
                    {
                        cubeToDraw.sides[i, 1] = 1;
                        if (!completed)
                        {
                            GameState.progress.Add(levelid);
                            completed = true;
                        }
                    }
                    else
                    {
                        cubeToDraw.sides[i, 1] = 0;
                    }
                }
                animtimer = 150;
                set = true;
            }
           
            // collide sets both flags, and each Update that sees ontop clears lastontop, so ontop
            // survives only while collide is called again before the next Update. Example: contact
            // in frame 1 keeps ontop for that Update; with no contact in frame 2, ontop is cleared
            // before the input check.
            if (!lastontop)
                ontop = false;
            if (ontop)
            {
                ControlState c = new ControlState();
                c.getstate();
                // Either the key at index 8 of the configured controls or the gamepad A button
                // starts the level.
                if (c.keypressed(Options.controlkeys[8]) || c.keypressed(Buttons.A))
                {
                    // The return level is stored before currentlevel is overwritten below, and
                    // only while leavelevel is still false, so repeated presses keep the first
                    // value.
                    if (!GameState.leavelevel && (GameState.currentlevel == 17 || GameState.currentlevel == 29 || GameState.currentlevel == 28))
                        GameState.owlevel = GameState.currentlevel;
                    GameState.leavelevel = true;
                    // The player's map position is kept for any theme other than 1.
                    if (theme != 1)
                        GameState.mappos = GameState.player.POS;
                    GameState.currentlevel = levelid;
                    Player.movecount = 0;
                    // Hands the switch to TransitionHandler as scene 2 with map levelid, after the
                    // move and time counters are reset to zero for the new level.
                    TransitionHandler.scenetoload = 2;
                    TransitionHandler.maptoload = levelid;
                    TransitionHandler.transitioning = true;
                    Player.leveltimer = 0;
                    
                }
                lastontop = false;
            }
            #endregion
        }
        
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            if (theme == 0)
            {
                #region portal animation
                effect.Parameters["nolight"].SetValue(true);
                Game1.cubeEffect.LightingEnabled = false;
                Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(yrot) * Matrix.CreateTranslation(dpos));
                Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.levelicon);
                
                    Game1.cubeEffect.Texture = Resources.levelicon;
                    // Passes are applied after the world matrix and texture are set, so the render
                    // below uses them.
                    foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                    }
                    cubeToDraw.RenderToDevice(graphicsDevice);
                Game1.cubeEffect.LightingEnabled = true;
                #endregion
            }
            else
            {
                effect.Parameters["nolight"].SetValue(true);
            }
            // Switches both effects back to the shared cube texture so objects drawn after this
            // one do not keep the level icon.
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);

            Game1.cubeEffect.Texture = Resources.cubeTexture;

            if (theme == 1)
            {
                Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateTranslation(dpos));
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                }
                cubeToDraw.RenderToDevice(graphicsDevice);


                // Each part turns a fixed number of degrees per Draw call, not per elapsed time:
                // the lower plate turns -3, the upper plate +6 and the top cube +1.
                rot -=3;
                Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(MathHelper.ToRadians(rot)) * Matrix.CreateTranslation(dpos));
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                }
                cubeToDraw3.RenderToDevice(graphicsDevice);
                rot2 +=6;
                Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(MathHelper.ToRadians(rot2)) * Matrix.CreateTranslation(dpos));
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                }
                cubeToDraw4.RenderToDevice(graphicsDevice);
                rot3++;
                Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(MathHelper.ToRadians(rot3)) * Matrix.CreateTranslation(dpos));
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                }
                cubeToDraw2.RenderToDevice(graphicsDevice);
            }
            // The info panel appears only while the player is on the portal and GameState.playspec
            // is set.
            if (ontop && GameState.playspec != null)
            {
                drawinfo(this, spriteBatch, graphicsDevice);
            }
            if (GameState.editing)
            {
                GameState.drawstring2d(levelid.ToString(), this, spriteBatch, graphicsDevice);
            }
            effect.Parameters["nolight"].SetValue(false);
        }
        /// <summary>
        /// Draws a speech panel centred on x 320 of the stretched screen layout. It shows the name
        /// from GameState.levels[levelid] and, except for level 1, the best score and time.
        /// </summary>
        public void drawinfo(PhysObj obj, SpriteBatch spriteBatch, GraphicsDevice graphicsDevice)
        {
            Matrix View = Matrix.CreateLookAt(GameState.CameraPosition, GameState.playspec.POS, GameState.CameraUp);
            Matrix Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Game1.aspectRatio, 1, 10000);
            Vector3 point = obj.POS;
            point.Y += 8;
            Vector3 screenspacecoord = graphicsDevice.Viewport.Project(point, Projection, View, Matrix.Identity);
            int textlen = 0;
            textlen = (int)Resources.font.MeasureString(GameState.levels[levelid]).X;
            //320-x/2
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null,Game1.screenstretchmatrix);
            spriteBatch.Draw(Resources.speech, new Rectangle(160, 0, 320, 192), Color.White);
            // Centres the name: a string 100 pixels wide starts at 320 - 50 = 270.
            spriteBatch.DrawString(Resources.font, GameState.levels[levelid], new Vector2(320 - textlen / 2, 32), Color.Black);
            if (levelid != 1)
            {
                int secs = 0, mins = 0;
                // Example: a stored value of 125500 gives mins 125 and time 500, then secs 2 and
                // mins 5, so the text reads 2:5:500. The three fields are value / 60000, (value /
                // 1000) % 60 and value % 1000, with no zero padding.
                int time = (int)GameState.times[(int)levelid - 1];
                mins = time / 1000;
                time %= 1000;
                secs = mins / 60;
                mins %= 60;
                spriteBatch.DrawString(Resources.font, "Best Score: " + (GameState.scores[levelid - 1]), new Vector2(212, 64), Color.Black);
                spriteBatch.DrawString(Resources.font, "Best Time: " + secs + ":" + mins + ":" + time, new Vector2(212, 96), Color.Black);
            }
            spriteBatch.DrawString(Resources.font, "X - Play", new Vector2(320 - Resources.font.MeasureString("X - Play").X / 2, 128), Color.Black);

            spriteBatch.End();
            // SpriteBatch alters the blend, rasterizer, sampler and depth states, so they are
            // reset for the 3D drawing, with depth testing and writing turned back on.
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
            graphicsDevice.DepthStencilState = new DepthStencilState()
            {
                DepthBufferEnable = true,
                DepthBufferWriteEnable = true
            };
        }
        private bool lastontop = false;
        /// <summary>
        /// Only flags contact; the level switch happens in Update when the input is pressed.
        /// </summary>
        public override void collide(Player player)
        {
            ontop = true;
            lastontop = true;
        }

        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("mapt");
            writer.WriteAttributeString("x", this.POS.X.ToString());
            writer.WriteAttributeString("y", this.POS.Y.ToString());
            writer.WriteAttributeString("z", this.POS.Z.ToString());
            // levelid and theme are written as l and t alongside the position.
            writer.WriteAttributeString("l", this.levelid.ToString());
            writer.WriteAttributeString("t", this.theme.ToString());
            writer.WriteEndElement();
        }
    }
}
