/*
 * A water tile whose solidity, looping sound and animated surface are updated every frame. The
 * first Update starts a positioned sound cue, may place a lily on the tile and registers the cue
 * in Game1.cues. Each later Update moves the shared listener to the player, steps the texture
 * animation and decides whether the tile is solid. Landing on it makes the player bob and throws
 * up a burst of splash particles.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Six_Sided_Sanctuary
{
    class Water : PhysObj
    {
        byte anim = 0;
        double animtimer = 0;
        /// <summary>
        /// Static, so every water tile writes its animation frame into this one cube and they all
        /// draw the same mesh.
        /// </summary>
        public static ManualCube cubeToDraw = new ManualCube(new Vector3(1, 0, 1), new Vector3(0, 0.6f, 0));
        AudioEmitter emitter = new AudioEmitter();
        /// <summary>
        /// Shared by all water tiles; each one moves it to the player's position every frame.
        /// </summary>
        public static AudioListener listener = new AudioListener();
        Cue cue = Game1.soundBank.GetCue("SSS_Enviorment_Water_Loop");
        bool set = false;
        /// <summary>
        /// Recomputed on every Update, so a value written through the setter lasts only until the
        /// next frame.
        /// </summary>
        private bool locsolid;
        public override bool solid
        {
            get
            {
                return locsolid;
            }
            set
            {
                locsolid = value;
            }
        }
        public override byte soundmod
        {
            get { return 1; }
        }
        public override float height
        {
            get { return 2f; }
        }

        public override bool trans
        {
            get
            {
                return true;
            }
        }
        public override void Update(GameTime gameTime)
        {
            if (!set)
            {
                emitter.Position = POS;
                cue.Apply3D(listener, emitter);

                cue.Play();
                // Next(0, 3) returns 0, 1 or 2, so roughly one tile in three gets a lily.
                if (GameState.rand.Next(0, 3) == 2)
                {
                    GameState.objects.Add(new lilly() { POS = this.POS });
                }
                set = true;
                Game1.cues.Add(cue);
            }
            Vector3 pos = GameState.playspec.POS;
            listener.Position = pos;
            cue.Apply3D(listener, emitter);
            // Every 120 ms the frame index goes up by one and wraps after 63, a loop of 64 frames
            // lasting about 7.7 s. Only faces 2 and 3 show the frame.
            animtimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if (animtimer <= 0)
            {
                animtimer = 120;
                anim++;
                if (anim > 63)
                    anim = 0;
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.sides[0, 0] = 0;
                cubeToDraw.sides[1, 0] = 0;
                cubeToDraw.sides[2, 0] = anim;
                cubeToDraw.sides[3, 0] = anim;
                cubeToDraw.sides[4, 0] = 0;
                cubeToDraw.sides[5, 0] = 0;

                cubeToDraw.sides[0, 1] = 0;
                cubeToDraw.sides[1, 1] = 0;
                cubeToDraw.sides[2, 1] = 0;
                cubeToDraw.sides[3, 1] = 0;
                cubeToDraw.sides[4, 1] = 0;
                cubeToDraw.sides[5, 1] = 0;
                cubeToDraw.isConstructed = false;
            }

            // Solid only while the player stands at a different height, is not moving, and has a
            // solid panel on the side gravity points to (sides[0] when gravity Y > 0, sides[1]
            // when it is < 0). When gravity Y is 0, the tile is never solid.
            if (GameState.playspec.POS.Y != POS.Y && ((GameState.playspec.panels[GameState.playspec.sides[0]].solid && Player.gravity.Y > 0) || (GameState.playspec.panels[GameState.playspec.sides[1]].solid && Player.gravity.Y < 0)) && Player.moving == 0){
                locsolid = true;
            }
            else
                locsolid = false;
        }
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            // The water texture, unlit shading and half alpha apply only to this draw. The values
            // set after rendering restore the cube texture, lighting and full opacity for the
            // objects drawn next.
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.water);
            effect.Parameters["nolight"].SetValue(true);
            effect.Parameters["alph"].SetValue(0.5f);
            Game1.cubeEffect.Texture = Resources.water;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            cubeToDraw.RenderToDevice(graphicsDevice);
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
            Game1.cubeEffect.Texture = Resources.cubeTexture;
            effect.Parameters["nolight"].SetValue(false);
            effect.Parameters["alph"].SetValue(1f);
        }

        public override void abovecollide(Player player)
        {
            player.bobble = true;
            // Setting yoffset to -0.39 means further calls add no particles until yoffset climbs
            // back to -0.1 or above.
            if (player.yoffset >= -0.1)
            {
                player.yoffset = -0.39f;
                Vector3 svec = POS;
                Random rand = new Random();
                // The upper bound of Next is excluded, so a splash has 15 to 39 particles, spread
                // -0.3 to 0.2 around the tile and one unit above it.
                int times = rand.Next(15, 40);
                for (int cnt = 0; cnt < times; cnt++)
                {
                    Vector3 P = svec;
                    P += new Vector3(rand.Next(-3, 3) * 0.1f, 1, rand.Next(-3, 3) * 0.1f);
                    // The sideways speed ranges from -0.02 to 0.01 and the upward speed is a fixed
                    // 0.1.
                    float x = rand.Next(-2, 2) * 0.01f; float y = 0.1f; float z = rand.Next(-2, 2) * 0.01f;

                    byte texture = 1;
                    byte texturey = 1;
                    float rot = rand.Next(-2, 2);
                    // There is an even chance of texture 2 instead of texture 1.
                    if (rand.Next(0, 2) == 1)
                    {
                        texture = 2;
                        texturey = 1;
                    }

                    GameState.objects.Add(new Particle()
                    {
                        rot = new Vector3(0, rot, 0),
                        twod = true,
                        gravity = true,
                        lifespan = 1800,
                        color = Vector3.One,
                        texture = texture,
                        texturey = texturey,
                        POS = P,
                        angle = new Vector3(x, y, z),
                        size = new Vector3(16, 16, 16)
                    });

                }
            }
        }

        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("water");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
