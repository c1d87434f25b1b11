using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// A solid television that plays the hub song in a loop from where it stands. Its sound
    /// instance is kept in Game1.seinstances, so transitions and death stop it with the other
    /// loops.
    /// </summary>
    class Speaker : PhysObj
    {
        public int rot;
        SoundEffectInstance song;

        public override bool solid
        {
            get { return true; }
            set { base.solid = value; }
        }

        public override float height
        {
            get { return 2; }
        }

        public override void Update(GameTime gameTime)
        {
            Resources.emitter.Position = POS;
            if (song == null)
            {
                song = Resources.dystopianhubsong.CreateInstance();
                song.IsLooped = true;
                song.Apply3D(Resources.listener, Resources.emitter);
                song.Play();
                Game1.seinstances.Add(song);
            }
            // The listener follows the player, who moves it in its own Update.
            song.Apply3D(Resources.listener, Resources.emitter);
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Matrix view = Matrix.CreateLookAt(CameraPosition, GameState.player.POS, GameState.CameraUp);
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45f), Game1.aspectRatio, 1f, 10000f);
            Resources.tv.Draw(Matrix.CreateRotationY(MathHelper.ToRadians(rot)) * Matrix.CreateTranslation(POS), view, projection);
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("speaker");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteAttributeString("r", rot.ToString());
            writer.WriteEndElement();
        }
    }
}
