/*
 * Moves an edit cursor around the level in 2-unit steps from single key presses and places the
 * camera relative to it. Update turns the player's facing into axis signs so the movement keys
 * follow the view, then writes GameState.CameraPosition; Draw aims the cube model's view from that
 * camera at the cursor and renders the shared static cube.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Six_Sided_Sanctuary
{
    public class PlayerCursor : PhysObj
    {
        public static ManualCube cubeToDraw = new ManualCube(new Vector3(1, 1, 1), Vector3.Zero);
      
        /// <summary>
        /// Static yaw in radians that swings the camera offset around the cursor; Update resets it
        /// to 0 once the shifted facing reaches 360 degrees.
        /// </summary>
        public static float rot = 0;
        private Quaternion rotation = Quaternion.Identity;

        private bool set = false;
        private Vector3 pos;
        private KeyboardState previousState;
        
        public override Vector3 POS
        {
            get
            {
                return pos;
            }

            set
            {
                pos = value;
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

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect veffect)
        {
            Matrix[] transforms = new Matrix[Resources.cube.Bones.Count];
            Resources.cube.CopyAbsoluteBoneTransformsTo(transforms);
            
            foreach (ModelMesh mesh in Resources.cube.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // Each mesh effect of the cube model looks from the camera at the cursor, with
                    // a 45 degree field of view and depths 1 to 10000.
                    effect.View = Matrix.CreateLookAt(CameraPosition, pos, Vector3.Up);
                    effect.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Game1.aspectRatio, 1.0f, 10000.0f);
                }
            }

            foreach (EffectPass pass in veffect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }

            cubeToDraw.RenderToDevice(graphicsDevice);
        }

        //This is the code that handles updating the cursor, as well as manipulating the model.

        public override void Update(GameTime gameTime)
        {
                // The first update gives the shared cube a fresh 6 by 6 side table with each
                // side's first entry 0.
                if (!set)
                {
                    cubeToDraw.sides = new float[6, 6];
                    
                    cubeToDraw.sides[0,0] = 0;
                    cubeToDraw.sides[1,0] = 0;
                    cubeToDraw.sides[2,0] = 0;

                    cubeToDraw.sides[3, 0] = 0;
                    cubeToDraw.sides[4, 0] = 0;
                    cubeToDraw.sides[5, 0] = 0;

                    set = true;
                } 
           
           

            if (GameState.focus)
            {
                KeyboardState state = Keyboard.GetState();

                int guideline = 1;
                int guideline2 = 0;

                // Shifts the player's facing by 270 degrees, so a facing of 0 gives 270 and pi/2
                // gives 360.
                float degreesrot = MathHelper.ToDegrees(Player.rot) + 270.0f;
               
                if (Math.Abs(degreesrot) >= 360)
                {
                    rot = 0;
                }

                // Later matches override earlier ones at shared bounds, so 270 ends as (0, -1).
                // Below 90 or above 360 the defaults (1, 0) stay; guideline signs the Z step and
                // guideline2 the X step of the forward keys.
                if (Math.Abs(degreesrot) <= 270 && Math.Abs(degreesrot) >= 180)
                {
                    guideline = -1;
                    guideline2 = 0;
                }

                if (Math.Abs(degreesrot) <= 180 && Math.Abs(degreesrot) >= 90)
                {
                    guideline = 0;
                    guideline2 = 1;
                }

                if (Math.Abs(degreesrot) <= 360 && Math.Abs(degreesrot) >= 270)
                {
                    guideline = 0;
                    guideline2 = -1;
                }

                // Moves act only on the press edge, so holding a key moves the cursor once.
                if (state.IsKeyDown(Options.controlkeys[6]) && !previousState.IsKeyDown(Options.controlkeys[6]))
                {
                    pos.Z += 2 * guideline;
                    pos.X += 2 * guideline2;
                }

                if (state.IsKeyDown(Options.controlkeys[7]) && !previousState.IsKeyDown(Options.controlkeys[7]))
                {
                    pos.Z -= 2 * guideline;
                    pos.X -= 2 * guideline2;
                }

                // Sideways keys swap the signs' roles for the perpendicular axis: with (1, 0), key
                // 4 steps X by -2 and key 5 by +2.
                if (state.IsKeyDown(Options.controlkeys[4]) && !previousState.IsKeyDown(Options.controlkeys[4]))
                {


                    pos.X -= 2 * guideline;
                    pos.Z += 2 * guideline2;
                }

                if (state.IsKeyDown(Options.controlkeys[5]) && !previousState.IsKeyDown(Options.controlkeys[5]))
                {

                    pos.Z -= 2 * guideline2;
                    pos.X += 2 * guideline;
                }

                if (state.IsKeyDown(Options.controlkeys[10]) && !previousState.IsKeyDown(Options.controlkeys[10]))
                {
                    pos.Y += 2f;
                }

                if (state.IsKeyDown(Keys.F) && !previousState.IsKeyDown(Keys.F))
                {
                    pos.Y -= 2f;
                }
                // Saved only while focused, so presses are compared with the last focused update.
                previousState = state;

                // Before rotation the camera sits 10 out and 10 up; with rot at 0 it is pos plus
                // (10, 10, 0).
                Vector3 move = new Vector3(10, 10, 0);

                move = Vector3.Transform(move, Matrix.CreateRotationY(rot));

                move += pos;

                GameState.CameraPosition = move;
            }
        }
    }
}
