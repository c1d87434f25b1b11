/*
 * Draws a small unlit cube that spins about the vertical axis and picks one of two values for
 * column 0 of its sides from the public up flag on every update. Update advances the angle and
 * Draw consumes it. The value assigned through POS is where the cube is drawn, but POS reads back
 * a point five units higher.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Six_Sided_Sanctuary
{
    class ElevatorArrow : PhysObj
    {
        /// <summary>
        /// Becomes true once the first Update has filled cubeToDraw.sides; the up/else branch below
        /// writes the same array on every update.
        /// </summary>
        bool set = false;
        Vector3 pos;
        public bool up;

        /// <summary>
        /// Always reports true whatever is assigned; the setter still forwards the value to the
        /// base class.
        /// </summary>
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

        /// <summary>
        /// Stores the raw position in pos, which Draw uses for its translation, yet reads back five
        /// units higher: assigning (10, 0, 3) makes the getter return (10, 5, 3).
        /// </summary>
        public override Vector3 POS
        {
            get
            {
                return pos + new Vector3(0, 5, 0);
            }
            set
            {
                pos = value;
            }
        }

        /// <summary>
        /// Fixed at 2 regardless of the base value.
        /// </summary>
        public override float height
        {
            get
            {
                return 2;
            }
        }

        ManualCube cubeToDraw = new ManualCube(new Vector3(1, 1, 0), new Vector3(0,0,0));

        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 7;
                cubeToDraw.sides[1, 0] = 7;
                cubeToDraw.sides[2, 0] = 7;
                cubeToDraw.sides[3, 0] = 7;
                cubeToDraw.sides[4, 0] = 7;
                cubeToDraw.sides[5, 0] = 7;
                cubeToDraw.sides[0, 1] = 5;
                cubeToDraw.sides[1, 1] = 5;
                cubeToDraw.sides[2, 1] = 5;
                cubeToDraw.sides[3, 1] = 5;
                cubeToDraw.sides[4, 1] = 5;
                cubeToDraw.sides[5, 1] = 5;
                set = true;
            }
            // A fresh zeroed 6-by-6 array is built each update: column 0 of all six rows is 7 when
            // up is true and 6 otherwise, column 1 is always 5, and isConstructed is reset to
            // false after every rewrite.
            if (up)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 7;
                cubeToDraw.sides[1, 0] = 7;
                cubeToDraw.sides[2, 0] = 7;
                cubeToDraw.sides[3, 0] = 7;
                cubeToDraw.sides[4, 0] = 7;
                cubeToDraw.sides[5, 0] = 7;
                cubeToDraw.sides[0, 1] = 5;
                cubeToDraw.sides[1, 1] = 5;
                cubeToDraw.sides[2, 1] = 5;
                cubeToDraw.sides[3, 1] = 5;
                cubeToDraw.sides[4, 1] = 5;
                cubeToDraw.sides[5, 1] = 5;
            }
            else
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 6;
                cubeToDraw.sides[1, 0] = 6;
                cubeToDraw.sides[2, 0] = 6;
                cubeToDraw.sides[3, 0] = 6;
                cubeToDraw.sides[4, 0] = 6;
                cubeToDraw.sides[5, 0] = 6;
                cubeToDraw.sides[0, 1] = 5;
                cubeToDraw.sides[1, 1] = 5;
                cubeToDraw.sides[2, 1] = 5;
                cubeToDraw.sides[3, 1] = 5;
                cubeToDraw.sides[4, 1] = 5;
                cubeToDraw.sides[5, 1] = 5;
            }
            // One degree per update, converted with MathHelper.ToRadians in Draw, so 360 updates
            // make one full turn.
            yrot++;
        }

        float yrot = 0;

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Matrix view = Matrix.CreateLookAt(CameraPosition, GameState.player.POS, GameState.CameraUp);
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), Game1.aspectRatio, 1, 10000);

            // Rotation comes before translation, so the cube spins about its own origin at pos,
            // not about the world origin.
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(MathHelper.ToRadians(yrot)) * Matrix.CreateTranslation(pos));
            // nolight is on only around this render and is switched off afterwards for the objects
            // drawn next.
            Resources.ambeffect.Parameters["nolight"].SetValue(true);
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                }
            cubeToDraw.RenderToDevice(graphicsDevice);
            Resources.ambeffect.Parameters["nolight"].SetValue(false);
        }
    }
}
