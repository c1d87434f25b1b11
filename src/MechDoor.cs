/*
 * Runs a door that opens when powered and closes when unpowered, with locsolid as its single
 * open/closed state. powerchange, the solid setter and, for proximity doors, the player's distance
 * each frame all write that state. The first Update picks the door's mode and texture from the
 * current level and proximity. Sliding doors step a frame value into the mesh every 150 ms. Other
 * doors swing a Y angle that Draw applies about an offset pivot. save writes position, rotation,
 * flip and proximity to XML.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    class MechDoor : PhysObj
    {
        /// <summary>
        /// Mesh whose per-side values Update rewrites. Every change is followed by clearing
        /// isConstructed.
        /// </summary>
        private ManualCube cubeToDraw = new ManualCube(new Vector3(1, 1, 0), Vector3.Zero);

        /// <summary>
        /// Guards the one-time setup done in the first Update call.
        /// </summary>
        private bool set = false;
        /// <summary>
        /// Backing value for solid, where true means closed. Update moves the animation toward
        /// whichever state it holds.
        /// </summary>
        private bool locsolid = true;

        public int rotation { get; set; }
        public bool flip = false;
        private Texture2D texture = Resources.doora;

        private int anim = 0;
        private double animtimer = 150;

        public bool proximity { get; set; }

        private bool slide = true;

        /// <summary>
        /// Swing angle in degrees for non-sliding doors, kept between 0 and 90 in steps of 3.
        /// </summary>
        private float yrot = 0;

        public override bool solid
        {
            get
            {
                return locsolid;
            }
            set
            {
                locsolid = value;
            }
        }

        public override bool trans
        {
            get
            {
                return true;
            }
        }

        public override float height
        {
            get
            {
                return 2;
            }
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (!set)
            {
                Console.WriteLine(uid);
                // Sliding stays on only for the level numbers listed. Any other level swings
                // unless proximity turns sliding back on below.
                if (GameState.currentlevel!=27&&GameState.currentlevel!=25&&GameState.currentlevel!=24&&GameState.currentlevel!=23&&GameState.currentlevel!=22&&GameState.currentlevel!=31&&GameState.currentlevel!=30) slide = false;
                if (proximity)
                {
                    texture = Resources.doorb;
                    slide = true;
                }
                // A fresh 6 by 6 array already holds zeros. The explicit writes make column 0
                // start at frame 0.
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[(int)Sides.Bottom, 0] = 0;
                cubeToDraw.sides[(int)Sides.Top, 0] = 0;
                cubeToDraw.sides[(int)Sides.Front, 0] = 0;
                cubeToDraw.sides[(int)Sides.Back, 0] = 0;
                cubeToDraw.sides[(int)Sides.Left, 0] = 0;
                cubeToDraw.sides[(int)Sides.Right, 0] = 0;
                // Swinging doors use the shared cube texture and put 1 in column 1 of every side.
                // Sliding doors leave column 1 at 0.
                if (!slide && !proximity)
                {
                    texture = Resources.cubeTexture;
                    cubeToDraw.sides[(int)Sides.Bottom, 1] = 1;
                    cubeToDraw.sides[(int)Sides.Top, 1] = 1;
                    cubeToDraw.sides[(int)Sides.Front, 1] = 1;
                    cubeToDraw.sides[(int)Sides.Back, 1] = 1;
                    cubeToDraw.sides[(int)Sides.Left, 1] = 1;
                    cubeToDraw.sides[(int)Sides.Right, 1] = 1;
                }
                set = true;
            }
            animtimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if (slide)
            {
                if (animtimer <= 0)
                {
                    
                    // Steps one frame per 150 ms tick, so going from 0 to 15 takes about 2250 ms.
                    // Closing takes the same time in reverse.
                    if (!locsolid && anim < 15) anim++;
                    if (locsolid && anim > 0) anim--;
                    

                    cubeToDraw.sides[(int)Sides.Bottom, 0] = (float)anim;
                    cubeToDraw.sides[(int)Sides.Top, 0] = (float)anim;
                    cubeToDraw.sides[(int)Sides.Front, 0] = (float)anim;
                    cubeToDraw.sides[(int)Sides.Back, 0] = (float)anim;
                    cubeToDraw.sides[(int)Sides.Left, 0] = (float)anim;
                    cubeToDraw.sides[(int)Sides.Right, 0] = (float)anim;
                    cubeToDraw.isConstructed = false;
                    animtimer = 150;
                }
            }
            else
            {
                // Moves 3 degrees per Update call rather than per elapsed time, so 30 calls swing
                // the door fully from 0 to 90.
                if (!locsolid && yrot < 90) yrot += 3;
                if (locsolid && yrot > 0) yrot -= 3;
            }
            if (proximity)
            {
                // Within 4 units of the player the door is powered, and therefore open. Beyond
                // that it closes, and powerchange runs on every Update.
                if (Vector3.Distance(POS, GameState.player.POS) <= 4)
                {
                    powerchange(true);
                }
                else
                {
                    powerchange(false);
                }
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(texture);
            Game1.cubeEffect.Texture = texture;
            float z = 0;
            if (flip) z = 180;
            // Reading left to right: shift 1 along X, swing by yrot, then shift back, so the swing
            // pivots about local X = -1. Then the placed Y rotation applies, a 180 degree Z turn
            // if flipped, and the move to POS.
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateTranslation(new Vector3(1,0,0))*Matrix.CreateRotationY(MathHelper.ToRadians(yrot)) * Matrix.CreateTranslation(new Vector3(-1, 0, 0)) * Matrix.CreateRotationY(MathHelper.ToRadians(rotation)) * Matrix.CreateRotationZ(MathHelper.ToRadians(z)) * Matrix.CreateTranslation(POS));
            {
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                }
                cubeToDraw.RenderToDevice(graphicsDevice);

                // Restores the shared cube texture so objects drawn afterward don't inherit the
                // door's texture.
                Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
                Game1.cubeEffect.Texture = Resources.cubeTexture;
            }
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("door");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("r", rotation.ToString());
            writer.WriteAttributeString("f", flip.ToString());
            writer.WriteAttributeString("p", proximity.ToString());
            writer.WriteEndElement();
        }

        public override void powerchange(bool power)
        {
            // Powered means open, so solid becomes the inverse of power.
            locsolid = !power;
            cubeToDraw.isConstructed = false;
        }
    }
}
