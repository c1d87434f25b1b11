using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Shot by an ArrowShooter. It flies along facing (0 -X, 1 +X, 2 -Z, 3 +Z) in quarter-unit
    /// steps, so every eighth step lands exactly on a cell, where the player's collide can reach
    /// it. It is taken out when it meets a solid object other than its shooter, or after range
    /// units.
    /// </summary>
    class Arrow : PhysObj
    {
        ManualCube cubeToDraw = new ManualCube(new Vector3(0.2f, 0.2f, 0.2f), Vector3.Zero);
        public byte facing = 0;
        public PhysObj parent;
        bool set = false;
        float travelled = 0;
        const float step = 0.25f;
        const float range = 40;

        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                for (int i = 0; i < 6; i++)
                    cubeToDraw.sides[i, 0] = 13;
                set = true;
            }
            Vector3 next = POS;
            if (facing == 0) next.X -= step;
            if (facing == 1) next.X += step;
            if (facing == 2) next.Z -= step;
            if (facing == 3) next.Z += step;
            POS = next;
            travelled += step;
            foreach (PhysObj o in GameState.objects)
            {
                // The player is left to its own collide, which kills it.
                if (o != this && o != parent && !(o is Player) && o.solid && o.POS == POS)
                {
                    GameState.objects.Remove(this);
                    return;
                }
            }
            if (travelled >= range)
                GameState.objects.Remove(this);
        }

        public override void collide(Player player)
        {
            player.death();
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                pass.Apply();
            cubeToDraw.RenderToDevice(graphicsDevice);
        }
    }
}
