/*
 * A solid block two units high that moves a Player standing on it to a stored destination, with a
 * burst of particles at both ends. where wraps that destination, and save writes it as wx, wy and
 * wz next to the position. The first Update paints the cube once. Draw places the cube at POS, and
 * while GameState.viewelectric is on it draws a line to the destination and sets priority.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Six_Sided_Sanctuary
{
    class MechTeleporter : PhysObj
    {
        ManualCube cubeToDraw =new ManualCube(new Vector3(1, 1, 1), Vector3.Zero);
        bool set = false;
        Vector3 destination;
        public Vector3 where
        {
            get { return destination; }
            set { destination = value; }
        }

        public override float height
        {
            get
            {
                return 2;
            }
        }

        public override bool solid
        {
            get
            {
                return true;
            }
            set
            {
                base.solid = value;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                // Every row gets 1 in both leading slots, except row 2's first slot, which is 0.
                // Clearing isConstructed makes the cube rebuild.
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 1;
                cubeToDraw.sides[1, 0] = 1;
                cubeToDraw.sides[2, 0] = 0;
                cubeToDraw.sides[3, 0] = 1;
                cubeToDraw.sides[4, 0] = 1;
                cubeToDraw.sides[5, 0] = 1;
                cubeToDraw.sides[0, 1] = 1;
                cubeToDraw.sides[1, 1] = 1;
                cubeToDraw.sides[2, 1] = 1;
                cubeToDraw.sides[3, 1] = 1;
                cubeToDraw.sides[4, 1] = 1;
                cubeToDraw.sides[5, 1] = 1;
                set = true;
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            // Sets the world matrix before the passes are applied, so the cube is drawn at POS.
            Game1.cubeEffect.World = Matrix.CreateTranslation(POS);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                pass.Apply();

            cubeToDraw.RenderToDevice(graphicsDevice);
            if (GameState.viewelectric) { priority = true; GameState.DrawLine(spriteBatch, 3, Color.Black, POS, where, graphicsDevice); }
            else priority = false;
        }

        public override void abovecollide(Player player)
        {
            // r.Next(-2, 2) excludes 2, so each angle component is -0.2, -0.1, 0 or 0.1. The first
            // 40 particles, with lifespan 300, spawn at the player's old position.
            Random r = new Random();
            for (int i = 0; i < 40; i++)
            {
                float x = r.Next(-2, 2) * 0.1f;
                float y = r.Next(-2, 2) * 0.1f;
                float z = r.Next(-2, 2) * 0.1f;
                GameState.objects.Add(new Particle() { lifespan = 300, texture = 1, POS = player.POS, angle = new Vector3(x, y, z) });
            }
            // After the move, 40 more particles start up to 30 times their angle away from the
            // destination, and each angle is then negated. Example: x = -0.2 puts a particle 6
            // units toward -X with angle +0.2, which points back at the destination.
            player.POS = where;
            for (int i = 0; i < 40; i++)
            {
                float x = r.Next(-2, 2) * 0.1f;
                float y = r.Next(-2, 2) * 0.1f;
                float z = r.Next(-2, 2) * 0.1f;
                Vector3 DotPOS = player.POS;
                DotPOS.X += x * 30;
                DotPOS.Y += y * 30;
                DotPOS.Z += z * 30;
                x *= -1;
                y *= -1;
                z *= -1;
                GameState.objects.Add(new Particle() { lifespan = 450, texture = 1, POS = DotPOS, angle = new Vector3(x, y, z) });
            }
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("teleporter");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("wx", where.X.ToString());
            writer.WriteAttributeString("wy", where.Y.ToString());
            writer.WriteAttributeString("wz", where.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
