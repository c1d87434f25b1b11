using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Base of every object in a level. The base keeps the values that subclasses hand on with
    /// base.x = value; an object that overrides nothing is not solid, not transparent and has no
    /// height.
    /// </summary>
    public class PhysObj : IComparable<PhysObj>
    {
        public int uid;
        public float camdist;

        public virtual Vector3 POS { get; set; }
        public virtual bool solid { get; set; }
        public virtual bool trans { get; set; }
        public virtual bool priority { get; set; }
        public virtual float height { get; set; }
        public virtual byte soundmod { get; set; }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
        }

        public virtual void save(XmlWriter writer)
        {
        }

        public virtual void collide(Player player)
        {
        }

        public virtual void abovecollide(Player player)
        {
        }

        public virtual void powerchange(bool power)
        {
        }

        /// <summary>
        /// Nearest first; GameState.Draw reverses the sorted list to draw back to front.
        /// </summary>
        public virtual int CompareTo(PhysObj b)
        {
            return camdist.CompareTo(b.camdist);
        }
    }
}
