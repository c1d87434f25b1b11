/*
 * Simulates a short-lived particle that moves by angle each update and can fall and shrink. It
 * removes itself from GameState.objects when its lifespan or any size component runs out. The
 * first Update builds a cube textured from tile (texture, texturey) of Resources.particles, and
 * the texture choice is read only then. Draw renders that cube unlit in 3D. When twod is set, it
 * instead projects POS to screen space and draws the same 32-pixel tile as a sprite.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Six_Sided_Sanctuary
{
    public class Particle : PhysObj
    {
        ManualCube cubeToDraw;
        /// <summary>
        /// False until the first Update creates cubeToDraw; Draw skips the 3D render while the cube
        /// is still null.
        /// </summary>
        private bool set = false;

        private Vector3 _velocity;
        public Vector3 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        private byte _texture;
        public byte texture
        {
            get { return _texture; }
            set { _texture = value; }
        }

        private byte _texturey;
        public byte texturey
        {
            get { return _texturey; }
            set { _texturey = value; }
        }

        private Vector3 _size;
        public Vector3 size
        {
            get { return _size; }
            set { _size = value; }
        }

        private Vector3 _color;
        public Vector3 color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// Milliseconds, reduced by elapsed game time each update.
        /// </summary>
        private double _lifespan;
        public double lifespan
        {
            get { return _lifespan; }
            set { _lifespan = value; }
        }

        /// <summary>
        /// Subtracted from size once per update, not scaled by time.
        /// </summary>
        private Vector3 _shrink;
        public Vector3 shrink
        {
            get { return _shrink; }
            set { _shrink = value; }
        }

        /// <summary>
        /// Added to POS every update, so it acts as the per-update displacement.
        /// </summary>
        private Vector3 _angle;
        public Vector3 angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        private bool _gravity;
        public bool gravity
        {
            get { return _gravity; }
            set { _gravity = value; }
        }

        private bool _twod;
        public bool twod
        {
            get { return _twod; }
            set { _twod = value; }
        }

        private Vector3 _rot;
        public Vector3 rot
        {
            get { return _rot; }
            set { _rot = value; }
        }

        /// <summary>
        /// 3D particles report true, 2D sprite particles false.
        /// </summary>
        public override bool trans
        {
            get
            {
                return !twod;
            }
            set
            {
                base.trans = value;
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Removal does not end this call: the rest of the update still runs once more on the
            // detached particle.
            lifespan -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if (lifespan <= 0 || size.X <= 0 || size.Y <= 0 || size.Z <= 0)
                GameState.objects.Remove(this);
            if (!set)
            {
                // Each axis gets 0.1 added, so a size of (0.5, 0.5, 0.5) yields a 0.6-unit cube.
                cubeToDraw = new ManualCube(new Vector3(0.1f, 0.1f, 0.1f) + size, Vector3.Zero);
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.sides[0, 0] = texture;
                cubeToDraw.sides[1, 0] = texture;
                cubeToDraw.sides[2, 0] = texture;
                cubeToDraw.sides[3, 0] = texture;
                cubeToDraw.sides[4, 0] = texture;
                cubeToDraw.sides[5, 0] = texture;
                // Column 0 of every face row holds texture and column 1 holds texturey.
                for (byte i = 0; i < 6; i += 1)
                    cubeToDraw.sides[i, 1] = texturey;

                set = true;
            }

            POS += angle;

            // Size (1, 1, 1) with shrink (0.1, 0.1, 0.1) reaches about zero after ten updates, and
            // the size check above then removes the particle.
            if (shrink != new Vector3(0, 0, 0) && set)
            {
                size -= shrink;
                cubeToDraw.Size = new Vector3(0.1f, 0.1f, 0.1f) + size;
                cubeToDraw.isConstructed = false;
            }

            // Each update lowers the Y step by 0.003, so after 100 updates the particle moves 0.3
            // units further down per update than it started.
            if (gravity)
            {
                angle -= new Vector3(0, 0.003f, 0);
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            if (!twod)
            {
                // The particle sheet replaces the cube texture on both effects only for this
                // render; both textures and lighting are restored afterwards.
                Game1.cubeEffect.Texture = Resources.particles;
                Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.particles);
                Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateTranslation(POS));
                Resources.ambeffect.Parameters["nolight"].SetValue(true);
                    foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                    }
                if (cubeToDraw != null)
                    cubeToDraw.RenderToDevice(graphicsDevice);
                Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
                Resources.ambeffect.Parameters["nolight"].SetValue(false);
                Game1.cubeEffect.Texture = Resources.cubeTexture;
            }
            else
            {
                Matrix view = Matrix.CreateLookAt(CameraPosition, GameState.player.POS, GameState.CameraUp);
                Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), Game1.aspectRatio, 1, 10000);
                Vector3 objectXYPos = POS;
                // An identity world matrix is used, so POS maps straight to pixel coordinates.
                Vector3 objectXYInScreenPosition = graphicsDevice.Viewport.Project(objectXYPos, projection, view, Matrix.Identity);

                spriteBatch.Begin();
                // size X and Y become pixel width and height; the source rectangle picks the
                // 32-pixel tile at column texture and row texturey, rotated by rot.Y radians
                // around its top-left corner.
                spriteBatch.Draw(Resources.particles, new Rectangle((int)objectXYInScreenPosition.X, (int)objectXYInScreenPosition.Y, (int)size.X, (int)size.Y), new Rectangle(texture * 32, texturey * 32, 32, 32), Color.White, rot.Y, new Vector2(0, 0), SpriteEffects.None, 1);
                spriteBatch.End();
                // SpriteBatch changes device states, so blend, rasterizer, sampler and depth
                // settings are reset for the 3D objects drawn after it.
                graphicsDevice.BlendState = BlendState.AlphaBlend;
                graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
                graphicsDevice.DepthStencilState = new DepthStencilState { DepthBufferEnable = true };
            }
        }
    }
}
