/*
 * Holds seven separate true/false flags for one panel, each a plain get/set over a private field
 * with no checks or side effects. A new instance has every flag false, and no flag depends on
 * another, so any combination can be set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    public class PanelData
    {
        private bool Solid;
        public bool solid
        {
            get { return Solid; }
            set { Solid = value; }
        }

        private bool Fire;
        public bool fire
        {
            get { return Fire; }
            set { Fire = value; }
        }

        private bool Track;
        public bool track
        {
            get { return Track; }
            set { Track = value; }
        }

        private bool Antigrav;
        public bool antigrav
        {
            get { return Antigrav; }
            set { Antigrav = value; }
        }

        private bool Velcro;
        public bool velcro
        {
            get { return Velcro; }
            set { Velcro = value; }
        }

        private bool Bounce;
        public bool bounce
        {
            get { return Bounce; }
            set { Bounce = value; }
        }

        private bool Swift;
        public bool swift
        {
            get { return Swift; }
            set { Swift = value; }
        }
    }
}
