/*
 * Represents one square map-path tile that shapes itself from the neighbouring path tiles two
 * units away along X or Z. It stays solid until its section number appears in GameState.progress.
 * On its first two updates it scans GameState.objects for other Mappath instances at exact
 * offsets. It then picks column-0 values for rows 2 and 3 of the cube's sides and a Y rotation in
 * radians, which Draw applies just below POS. save writes the position and section as one XML
 * element.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    public class Mappath : PhysObj
    {
        public ManualCube cubeToDraw = new ManualCube(new Vector3(1, 0, 1), Vector3.Zero);

        /// <summary>
        /// True once the first Update has allocated cubeToDraw.sides; setting it back to false
        /// makes the next Update reallocate the array.
        /// </summary>
        public bool set = false;
        /// <summary>
        /// Counts orientation passes; Update stops re-evaluating neighbours once this reaches 2.
        /// </summary>
        byte sets = 0;
        /// <summary>
        /// Held in radians here and passed straight to CreateRotationY.
        /// </summary>
        float yrot = 0;
        int _section;
        public int section
        {
            get { return _section; }
            set { _section = value; }
        }

        public override float height
        {
            get
            {
                return 2;
            }
            set
            {
                base.height = value;
            }
        }

        /// <summary>
        /// Open once the section number is in GameState.progress; a tile in section 3 blocks until
        /// progress contains 3, whatever base.solid holds.
        /// </summary>
        public override bool solid
        {
            get
            {
                if (GameState.progress.Contains(section))
                    return false;
                else
                    return true;
            }
            set
            {
                base.solid = value;
            }
        }

        /// <summary>
        /// Always false; the setter only forwards to the base class.
        /// </summary>
        public override bool trans
        {
            get
            {
                return false;
            }
            set
            {
                base.trans = value;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[2, 1] = 7;
                cubeToDraw.sides[3, 1] = 7;
                set = true;
            }
            bool left = false;
            bool right = false;
            bool f = false;
            bool back = false;
            // Neighbours match only by exact Vector3 equality, so tiles must sit on a 2-unit grid
            // at the same Y; f is the -Z neighbour and back the +Z neighbour.
            foreach (PhysObj o in GameState.objects)
            {
                Vector3 oleft = POS + new Vector3(-2, 0, 0);
                Vector3 oright = POS + new Vector3(2, 0, 0);
                Vector3 of = POS + new Vector3(0, 0, -2);
                Vector3 oback = POS + new Vector3(0, 0, 2);
                if (o is Mappath)
                {
                    if (o.POS == oleft)
                        left = true;
                    if (o.POS == oright)
                        right = true;
                    if (o.POS == of)
                        f = true;
                    if (o.POS == oback)
                        back = true;
                }
            }
            // Later matching cases override earlier ones, so the last true condition wins. With
            // all four neighbours, the corner checks set 0°, 90°, 270° and 180° in turn, and the
            // three-neighbour checks finish on left-front-back: column 0 becomes 2 and yrot 0.
            if (sets < 2)
            {
                // A straight run along X turns 270°; a run along Z only, or an isolated tile,
                // keeps yrot at 0 with column 0 still 0 from the fresh array.
                if ((left || right) && !f && !back)
                    yrot = MathHelper.ToRadians(270);
                cubeToDraw.sides[2, 1] = 7;
                cubeToDraw.sides[3, 1] = 7;
                // Two-neighbour corners set column 0 of rows 2 and 3 to 1 and choose one of four
                // rotations.
                if (left && f)
                {
                    cubeToDraw.sides[2, 0] = 1;
                    cubeToDraw.sides[3, 0] = 1;
                    cubeToDraw.isConstructed = false;
                    yrot = MathHelper.ToRadians(0);
                }
                if (left && back)
                {
                    cubeToDraw.sides[2, 0] = 1;
                    cubeToDraw.sides[3, 0] = 1;
                    cubeToDraw.isConstructed = false;
                    yrot = MathHelper.ToRadians(90);
                }
                if (right && f)
                {
                    cubeToDraw.sides[2, 0] = 1;
                    cubeToDraw.sides[3, 0] = 1;
                    cubeToDraw.isConstructed = false;
                    yrot = MathHelper.ToRadians(270);
                }
                if (right && back)
                {
                    cubeToDraw.sides[2, 0] = 1;
                    cubeToDraw.sides[3, 0] = 1;
                    cubeToDraw.isConstructed = false;
                    yrot = MathHelper.ToRadians(180);
                }
                // Three-neighbour junctions use value 2; the left-right-front case sets no
                // rotation, so it keeps the 270° from the right-front check above.
                if (left && right && f)
                {
                    cubeToDraw.sides[2, 0] = 2;
                    cubeToDraw.sides[3, 0] = 2;
                    cubeToDraw.isConstructed = false;
                }
                if (right && f && back)
                {
                    cubeToDraw.sides[2, 0] = 2;
                    cubeToDraw.sides[3, 0] = 2;
                    yrot = MathHelper.ToRadians(180);
                    cubeToDraw.isConstructed = false;
                }
                if (right && left && back)
                {
                    cubeToDraw.sides[2, 0] = 2;
                    cubeToDraw.sides[3, 0] = 2;
                    yrot = MathHelper.ToRadians(90);
                    cubeToDraw.isConstructed = false;
                }
                if (left && f && back)
                {
                    cubeToDraw.sides[2, 0] = 2;
                    cubeToDraw.sides[3, 0] = 2;
                    yrot = MathHelper.ToRadians(0);
                    cubeToDraw.isConstructed = false;
                }
                sets += 1;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Vector3 h = POS;
            // Only the drawn cube is lowered by 0.985; neighbour matching and save still use the
            // unshifted POS.
            h.Y -= 0.985f;
            // Lighting on Game1.cubeEffect is off only for this render and switched back on
            // afterwards.
            Game1.cubeEffect.LightingEnabled = false;
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationY(yrot) * Matrix.CreateTranslation(h));
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                }
                cubeToDraw.RenderToDevice(graphicsDevice);
            Game1.cubeEffect.LightingEnabled = true;
        }

        /// <summary>
        /// Touching a path tile has no effect.
        /// </summary>
        public override void collide(Player player)
        {
        }

        /// <summary>
        /// Coordinates use default float formatting, one attribute per axis, and s carries the
        /// section number.
        /// </summary>
        public override void save(XmlWriter writer)
        {
            writer.WriteStartElement("mapp");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("s", section.ToString());
            writer.WriteEndElement();
        }
    }
}
