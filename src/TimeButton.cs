using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// A MechButton on a timer: when a solid object or a Crate comes onto it, the objects whose uid
    /// is controlling stay powered for eight seconds, with one timer tick sound a second.
    /// </summary>
    class TimeButton : MechButton
    {
        SoundEffect[] ticks = { Resources.timer1, Resources.timer2, Resources.timer3, Resources.timer4, Resources.timer5, Resources.timer6, Resources.timer7, Resources.timer8 };
        double timer = 0;
        int ticked = 0;
        bool pressed = false;

        public override void Update(GameTime gameTime)
        {
            // MechButton powers the targets while pressed and off otherwise, and keeps the wiring
            // line.
            base.Update(gameTime);
            bool nowpressed = false;
            foreach (PhysObj o in GameState.objects)
            {
                if (o.POS == POS && o != this && (o.solid || o is Crate))
                    nowpressed = true;
            }
            // Each arrival starts the eight seconds again.
            if (nowpressed && !pressed)
            {
                timer = 8000;
                ticked = 0;
            }
            pressed = nowpressed;
            if (timer > 0)
            {
                if (ticked < ticks.Length && timer <= 8000 - ticked * 1000)
                {
                    ticks[ticked].Play();
                    ticked++;
                }
                timer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                foreach (PhysObj obj in GameState.objects)
                {
                    if (obj.uid == controlling)
                        obj.powerchange(true);
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.timerbutton);
            Game1.cubeEffect.Texture = Resources.timerbutton;
            base.Draw(spriteBatch, CameraPosition, graphicsDevice, effect);
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
            Game1.cubeEffect.Texture = Resources.cubeTexture;
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("tbutton");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("c", controlling.ToString());
            writer.WriteEndElement();
        }
    }
}
