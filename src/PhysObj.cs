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
        private Vector3 pos;
        private bool locsolid;
        private bool loctrans;
        private bool locpriority;
        private float locheight;
        private byte locsoundmod;

        public int uid;
        public float camdist;

        public virtual Vector3 POS
        {
            get { return pos; }
            set { pos = value; }
        }
        public virtual bool solid
        {
            get { return locsolid; }
            set { locsolid = value; }
        }
        public virtual bool trans
        {
            get { return loctrans; }
            set { loctrans = value; }
        }
        public virtual bool priority
        {
            get { return locpriority; }
            set { locpriority = value; }
        }
        public virtual float height
        {
            get { return locheight; }
            set { locheight = value; }
        }
        public virtual byte soundmod
        {
            get { return locsoundmod; }
            set { locsoundmod = value; }
        }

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
