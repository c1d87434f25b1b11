/*
 * Defines placeable level objects built on PhysObj: walls styled by a theme number, pillars drawn
 * from a model whose solidity follows the player, holes that fill the player's panel when touched,
 * text boxes shown near the player, and buttons that power another object chosen by uid. Most
 * types do one-time setup on their first Update or Draw, guarded by a set flag. They read and
 * change shared static state in GameState, Game1, Player and Resources. Each writes itself back as
 * one XML element with its position through save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// A solid block drawn as a ManualCube. Its face values are chosen once from theme, falling
    /// back to GameState.globaltheme when theme is 0.
    /// </summary>
    class Wall : PhysObj
    {
        /// <summary>
        /// Starts as a unit cube with no offset; themes 2 to 4 replace it with a shorter cube
        /// during setup.
        /// </summary>
        public ManualCube cubeToDraw = new ManualCube(new Vector3(1, 1, 1), Vector3.Zero);

        /// <summary>
        /// Becomes true after Update has filled in the face values; until then the cube has no side
        /// data from this class.
        /// </summary>
        public bool @set = false; 
        /// <summary>
        /// Guards the one-time scan for an object stacked directly above a theme-0 wall.
        /// </summary>
        public bool lower = false;
        /// <summary>
        /// Makes abovecollide act at most once per wall, once the cube has been constructed.
        /// </summary>
        public bool madegrown = false;

        /// <summary>
        /// Shared by every wall, so each theme-10 wall stepped on raises the ping pitch for all. It
        /// only rises while below 0.9, so it stops near 1.0, the top of the SoundEffectInstance
        /// pitch range.
        /// </summary>
        public static float pitch = 0f;
        /// <summary>
        /// One shared generator, so all theme-9 walls draw from the same sequence.
        /// </summary>
        public static Random rand = new Random();

        /// <summary>
        /// Set per theme during setup and returned by soundmod. Themes 1, 9 and 10 never assign it,
        /// so they keep 0.
        /// </summary>
        public byte locsoundmod;
        /// <summary>
        /// Backing field read and written by theme.
        /// </summary>
        private byte al;
        public byte theme
        {
            get
            {
                return al;
            }
            set
            {
                al = value;
            }
        }
        /// <summary>
        /// The getter always returns true. The setter still forwards to the base class, but that
        /// value never changes what this getter returns.
        /// </summary>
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
        public override byte soundmod
        {
            get
            {
                return locsoundmod;
            }
        }
        /// <summary>
        /// The same 2 units that Update uses as the vertical step when it looks for an object
        /// stacked above.
        /// </summary>
        public override float height
        {
            get
            {
                return 2;
            }
        }
        /// <summary>
        /// Acts only once the cube is constructed, the wall has not already reacted, and
        /// Game1.gaediting is off. If the cube is not yet constructed, madegrown stays false and a
        /// later call can still react. Every theme sets madegrown, but only theme 10 changes
        /// anything: it raises the shared pitch, plays the ping, sets all faces to 6 and 3, and
        /// marks the cube as not constructed.
        /// </summary>
        public override void abovecollide(Player player)
        {
            if (cubeToDraw.isConstructed && !madegrown && !Game1.gaediting)
            {
                if (theme == 10)
                {
                    if (Wall.pitch < 0.9f)
                        Wall.pitch += 0.1f;
                    var ins = Resources.ping.CreateInstance();
                    ins.Pitch = pitch;
                    ins.Play();

                    for (int i = 0; i < 6; i++)
                        cubeToDraw.sides[i, 0] = 6;
                    for (int i = 0; i < 6; i++)
                        cubeToDraw.sides[i, 1] = 3;
                    cubeToDraw.isConstructed = false;
                }
                madegrown = true;
            }
        }
        /// <summary>
        /// The first call does the theme setup. The following block runs on each call but only does
        /// work once for theme-0 walls. Theme values with no branch below keep an all-zero sides
        /// array.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            int choose;
            
            if (@set == false)
            {
                // A theme of 0 takes the global theme. If the global theme is also 0, the wall
                // stays theme 0 and also gets the stacking check below.
                if (theme == 0)
                    theme = GameState.globaltheme;
                // A new array each time, so any entry a branch does not assign is 0.
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;

                // Theme 0 uses 6 on faces 0, 1, 4 and 5, choose (5) on face 2 and 4 on face 3. The
                // second column is left at 0.
                if (theme == 0)
                {
                    locsoundmod = 2;
                    choose = 5;
                    cubeToDraw.sides[0, 0] = 6;
                    cubeToDraw.sides[1, 0] = 6;
                    cubeToDraw.sides[2, 0] = choose;
                    cubeToDraw.sides[3, 0] = 4;
                    cubeToDraw.sides[4, 0] = 6;
                    cubeToDraw.sides[5, 0] = 6;

                    if (choose == 7)
                    {
                        cubeToDraw.sides[2, 0] = 7;

                        cubeToDraw.sides[3, 0] = 7;

                        cubeToDraw.sides[2, 1] = 3;

                        cubeToDraw.sides[3, 1] = 3;


                        cubeToDraw.sides[0, 0] = 7;

                        cubeToDraw.sides[1, 0] = 7;

                        cubeToDraw.sides[0, 1] = 4;

                        cubeToDraw.sides[1, 1] = 4;

                        cubeToDraw.sides[4, 0] = 7;

                        cubeToDraw.sides[5, 0] = 7;

                        cubeToDraw.sides[4, 1] = 4;

                        cubeToDraw.sides[5, 1] = 4;
                    }
                }
                // Theme 1 puts 5 on faces 0, 1, 4 and 5 and 6 on faces 2 and 3, with 2 in the
                // second column of every face.
                if (theme == 1)
                {
                    cubeToDraw.sides[0, 0] = 5;
                    cubeToDraw.sides[1, 0] = 5;
                    cubeToDraw.sides[2, 0] = 6;
                    cubeToDraw.sides[3, 0] = 6;
                    cubeToDraw.sides[4, 0] = 5;
                    cubeToDraw.sides[5, 0] = 5;

                    for (int i = 0; i < 6; i++)
                    {
                        cubeToDraw.sides[i, 1] = 2;
                    }
                }
                // The new ManualCube is built from size (1, 0.8, 1) and offset (0, -0.2, 0). Its
                // sides must be allocated again on the new object, and the array made above is
                // dropped.
                if(theme == 2 || theme == 3 || theme == 4)
                {
                    cubeToDraw = new ManualCube(new Vector3(1, 0.8F, 1), new Vector3(0, -0.2F, 0));
                    cubeToDraw.isConstructed = false;
                    cubeToDraw.sides = new float[6, 6];

                    locsoundmod = 3;
                    cubeToDraw.sides[0, 0] = 3;
                    cubeToDraw.sides[1, 0] = 3;
                    cubeToDraw.sides[2, 0] = 3;
                    cubeToDraw.sides[3, 0] = 3;
                    cubeToDraw.sides[4, 0] = 3;
                    cubeToDraw.sides[5, 0] = 3;
                    for(int i = 0; i < 6; i++)
                    {
                        cubeToDraw.sides[i, 1] = 5;
                    }
                }
                // Theme 5 uses 12 on faces 0, 1, 4 and 5 and 10 on faces 2 and 3, and shares sound
                // value 3 with themes 2 to 4 and 8.
                if(theme == 5)
                {
                    locsoundmod = 3;
                    cubeToDraw.sides[0, 0] = 12;
                    cubeToDraw.sides[1, 0] = 12;
                    cubeToDraw.sides[2, 0] = 10;
                    cubeToDraw.sides[3, 0] = 10;
                    cubeToDraw.sides[4, 0] = 12;
                    cubeToDraw.sides[5, 0] = 12;
                    for (int i = 0; i < 6; i++)
                    {
                        cubeToDraw.sides[i, 1] = 2;
                    }
                }
                // Themes 6 and 7 both use sound value 4. Theme 6 mixes 0 and 1 across the faces,
                // while theme 7 uses 2 on every face.
                if(theme == 6)
                {
                    cubeToDraw.sides[0, 0] = 0;
                    cubeToDraw.sides[1, 0] = 0;
                    cubeToDraw.sides[2, 0] = 1;
                    cubeToDraw.sides[3, 0] = 1;
                    cubeToDraw.sides[4, 0] = 0;
                    cubeToDraw.sides[5, 0] = 0;
                    locsoundmod = 4;
                    for (int i = 0; i < 6; i++)
                    {
                        cubeToDraw.sides[i, 1] = 5;
                    }
                }
                if(theme == 7)
                {
                    cubeToDraw.sides[0, 0] = 2;
                    cubeToDraw.sides[1, 0] = 2;
                    cubeToDraw.sides[2, 0] = 2;
                    cubeToDraw.sides[3, 0] = 2;
                    cubeToDraw.sides[4, 0] = 2;
                    cubeToDraw.sides[5, 0] = 2;
                    locsoundmod = 4;
                    for (int i = 0; i < 6; i++)
                    {
                        cubeToDraw.sides[i, 1] = 5;
                    }
                }
                if(theme == 8)
                {
                    locsoundmod = 3;
                    cubeToDraw.sides[0, 0] = 3;
                    cubeToDraw.sides[1, 0] = 3;
                    cubeToDraw.sides[2, 0] = 3;
                    cubeToDraw.sides[3, 0] = 3;
                    cubeToDraw.sides[4, 0] = 3;
                    cubeToDraw.sides[5, 0] = 3;
                    for (int i = 0; i < 6; i++)
                    {
                        cubeToDraw.sides[i, 1] = 5;
                    }
                }
                // rand.Next(0, 4) returns 0 to 3, so about one wall in four takes the first
                // branch. Both branches put 4 on every face and differ only in the second column,
                // 5 against 7.
                if(theme == 9)
                {
                    if (rand.Next(0, 4) == 1)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            cubeToDraw.sides[i, 0] = 4;
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            cubeToDraw.sides[i, 1] = 5;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            cubeToDraw.sides[i, 0] = 4;
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            cubeToDraw.sides[i, 1] = 7;
                        }
                    }
                }
                if(theme == 10)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        cubeToDraw.sides[i, 0] = 6;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        cubeToDraw.sides[i, 1] = 2;
                    }
                }
                // Set only after every theme branch, so the setup above runs a single time per
                // wall.
                @set = true;
            }
            // theme is read after the fallback above, so this only runs when the wall and the
            // global theme are both 0. lower is set after one pass whatever it finds, so objects
            // added later are not checked.
            if(!lower && theme == 0)
            {
                foreach (PhysObj nextpos in GameState.objects)
                {
                    // Pillar derives from Wall, so it passes this type test and has to be skipped
                    // below.
                    if (nextpos is Wall || nextpos is Water || nextpos is Vent)
                    {
                        // Exact Vector3 equality. For example, a wall at (3, 0, 5) matches only an
                        // object at exactly (3, 2, 5).
                        if(nextpos.POS - new Vector3(0, 2, 0) == this.POS)
                        {
                            if (nextpos is Pillar)
                                continue;
                            for (int i = 0; i < 6; i++)
                            {
                                // A covered wall gets 7 and 0 on every face, and the cube is then
                                // marked as not constructed.
                                cubeToDraw.sides[i, 0] = 7;
                                cubeToDraw.sides[i, 1] = 0;

                            }
                            cubeToDraw.isConstructed = false;
                        }
                    }
                }
                lower = true;
            }
        }
        /// <summary>
        /// Applies each pass of the current technique in order, then renders the cube once.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            this.cubeToDraw.RenderToDevice(graphicsDevice);
        }

        /// <summary>
        /// Writes a wall element with x, y, z and the theme as t.
        /// </summary>
        public override void save(System.Xml.XmlWriter  writer)
        {
            writer.WriteStartElement("wall");
            writer.WriteAttributeString("x", this.POS.X.ToString());
            writer.WriteAttributeString("y", this.POS.Y.ToString());
            writer.WriteAttributeString("z", this.POS.Z.ToString());
            writer.WriteAttributeString("t", theme.ToString());
            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// A Wall whose Update replaces the theme setup entirely. Its solidity is held in locsolid and
    /// changed by Update and abovecollide.
    /// </summary>
    class Pillar : Wall
    {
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

        /// <summary>
        /// Always true, whatever is assigned.
        /// </summary>
        public override bool trans
        {
            get
            {
                return true;
            }
            set
            {
                base.trans = value;
            }
        }

        /// <summary>
        /// Only ever sets locsolid to true. The test holds when the player's Y lies strictly
        /// between POS.Y - 3 and POS.Y + 1; for example, with POS.Y = 4 and a player at 2, the
        /// value is |2 - 4 + 1| = 1, which is below 2.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if(Math.Abs(GameState.player.POS.Y - POS.Y  + 1) < 2)
            {
                locsolid = true;
            }
        }

        /// <summary>
        /// The pillar stays solid while the playspec panel at sides[1] is solid or Player.moving is
        /// nonzero. Otherwise it becomes passable until Update sets it solid again.
        /// </summary>
        public override void abovecollide(Player player)
        {
            if (GameState.playspec.panels[GameState.playspec.sides[1]].solid ||Player.moving != 0)
            {
                locsolid = true;
            }
            else
            {
                locsolid = false;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Matrix view = Matrix.CreateLookAt(CameraPosition, GameState.player.POS, GameState.CameraUp);
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0F),Game1.aspectRatio, 1.0f, 10000.0f);

            // Switches both effects to the pillar texture, points every mesh part of the shared
            // pillar model at ambeffect, and places the model. The model is rotated 270 degrees
            // about X, scaled to (0.4, 1, 0.4) and then moved to POS.
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.pillartex);
            Game1.cubeEffect.Texture = Resources.pillartex;
            RemapModel(Resources.pillar, Resources.ambeffect);
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateRotationX(MathHelper.ToRadians(270)) * Matrix.CreateScale(new Vector3(1.0F/2.5F, 2.5F/2.5F, 1.0F/2.5F)) * Matrix.CreateTranslation(POS));
            foreach (ModelMesh mesh in Resources.pillar.Meshes)
            {
                foreach (Effect eff in mesh.Effects)
                {
                    mesh.Draw();
                }
            }

            // Puts the cube texture back, so later cube objects are not drawn with the pillar
            // texture.
            Resources.ambeffect.Parameters["ModelTexture"].SetValue(Resources.cubeTexture);
            Game1.cubeEffect.Texture = Resources.cubeTexture;
        }

        /// <summary>
        /// Writes a pillar element with only x, y and z, with no theme attribute.
        /// </summary>
        public override void save(XmlWriter  writer)
        {
            writer.WriteStartElement("pillar");
            writer.WriteAttributeString("x", this.POS.X.ToString());
            writer.WriteAttributeString("y", this.POS.Y.ToString());
            writer.WriteAttributeString("z", this.POS.Z.ToString());
            writer.WriteEndElement();
        }
        /// <summary>
        /// Changes the mesh parts of the model passed in, so the new effect stays on that model for
        /// any later drawing of it.
        /// </summary>
        public void RemapModel(Model model, Effect effect)
        {
            // lets loop over the meshes
            foreach (ModelMesh mesh in model.Meshes)
            {
                // now loop over the meshparts
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // remap it
                    part.Effect = effect;
                }
            }
        }
    }
    /// <summary>
    /// A non-solid Panel that, when touched, makes the player's current panel solid and removes
    /// itself from the level.
    /// </summary>
    class Hole : Panel
    {
        public override bool solid
        {
            get
            {
                return false;
            }
            set
            {
                base.solid = value;
            }
        }

        /// <summary>
        /// The first call gives column 0 of every face the value 1 on the inherited cube. Unlike
        /// Wall, it leaves isConstructed as it is.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!@set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.sides[0, 0] = 1;
                cubeToDraw.sides[1, 0] = 1;
                cubeToDraw.sides[2, 0] = 1;
                cubeToDraw.sides[3, 0] = 1;
                cubeToDraw.sides[4, 0] = 1;
                cubeToDraw.sides[5, 0] = 1;
                @set = true;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            base.Draw(spriteBatch, CameraPosition, graphicsDevice, effect);
        }

        /// <summary>
        /// Works on the playspec entry picked by sides[1]. It sets column 0 of every face of that
        /// cube to 1, replaces its panel data with a new solid PanelData, marks the cube for
        /// rebuilding, and then takes this hole out of GameState.objects.
        /// </summary>
        public override void collide(Player player)
        {
            GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[0, 0] = 1;
            GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[1, 0] = 1;
            GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[2, 0] = 1;
            GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[3, 0] = 1;
            GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[4, 0] = 1;
            GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].sides[5, 0] = 1;
            GameState.playspec.panels[GameState.playspec.sides[1]] = new PanelData() { solid = true };
            GameState.playspec.cubeToDraw[GameState.playspec.sides[1]].isConstructed = false;
            GameState.objects.Remove(this);
        }

        /// <summary>
        /// Writes a hole element with x, y and z only.
        /// </summary>
        public override void save(XmlWriter  writer)
        {
            writer.WriteStartElement("hole");
            writer.WriteAttributeString("x", this.POS.X.ToString());
            writer.WriteAttributeString("y", this.POS.Y.ToString());
            writer.WriteAttributeString("z", this.POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// A text label drawn in 2D for its object. It shows when the player comes near and is removed
    /// after the player moves away.
    /// </summary>
    class GameTextBox :PhysObj
    {
        bool @set = false;
        bool shown;
        /// <summary>
        /// Backing field read and written by text.
        /// </summary>
        string am;
        public string text
        {
            get
            {
                return am;
            }
            set
            {
                am = value;
            }
        }


        /// <summary>
        /// Always reports priority, whatever is assigned.
        /// </summary>
        public override bool priority
        {
            get
            {
                return true;
            }
            set
            {
                base.priority = value;
            }
        }
        public override float height
        {
            get
            {
                return 2;
            }
        }
        public override bool trans
        {
            get
            {
                return true;
            }
            set
            {
                base.trans = value;
            }
        }

        /// <summary>
        /// Draws only when Options.selected[0] or Game1.gaediting is set. Within 6 units, or while
        /// editing, it draws the text, records that it was shown, and turns off
        /// Player.candrawmoves. Once shown, the first frame the player is 6 or more units away and
        /// not editing removes the box and turns move drawing back on. For example, a box seen at
        /// distance 5.9 is removed on a frame at 6.0.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            if(!@set)
            {
                POS = new Vector3(POS.X, POS.Y, POS.Z);
                @set = true;
            }
            if (Options.selected[0] || Game1.gaediting)
            {
                if (Vector3.Distance(POS, GameState.player.POS) < 6 || GameState.editing)
                {
                    GameState.drawstring2d(this.text, this, spriteBatch, graphicsDevice);
                    this.shown = true;
                    Player.candrawmoves = false;
                }
                else
                {
                    if (shown == true && !GameState.editing)
                    {
                        GameState.objects.Remove(this);
                        Player.candrawmoves = true;
                    }
                }
            }
        }

        /// <summary>
        /// A box whose text is exactly "start" is saved as a start element with no text. Any other
        /// text is saved as a text element with t.
        /// </summary>
        public override void save(System.Xml.XmlWriter  writer)
        {
            if (text != "start")
            {
                writer.WriteStartElement("text");
                writer.WriteAttributeString("x", this.POS.X.ToString());
                writer.WriteAttributeString("y", this.POS.Y.ToString());
                writer.WriteAttributeString("z", this.POS.Z.ToString());
                writer.WriteAttributeString("t", this.text);
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("start");
                writer.WriteAttributeString("x", this.POS.X.ToString());
                writer.WriteAttributeString("y", this.POS.Y.ToString());
                writer.WriteAttributeString("z", this.POS.Z.ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Overwrites its own camdist with a very large negative number before comparing. It
        /// therefore compares as less than any object with a greater camdist.
        /// </summary>
        public override int CompareTo(PhysObj b)
        {
            camdist = -10000000000000000F;
            return camdist.CompareTo(b.camdist);
        }
    }
    /// <summary>
    /// A flat pressure plate. While anything solid, or any Crate, sits at its exact position, it
    /// powers the object whose uid equals controlling.
    /// </summary>
    class MechButton : PhysObj
    {
        ManualCube cubeToDraw = new ManualCube(new Vector3(1, 0, 1), Vector3.Zero);

        /// <summary>
        /// Guards the one-time face setup in Update.
        /// </summary>
        bool set;
        /// <summary>
        /// Only meaningful within one Update: it is set while checking for weight and cleared at
        /// the end.
        /// </summary>
        bool pressed;
        /// <summary>
        /// Backing field read and written by controlling.
        /// </summary>
        int an;
        /// <summary>
        /// The uid of the powered object, saved as the c attribute.
        /// </summary>
        public int controlling
        {
            get
            {
                return an;
            }
            set
            {
                an = value;
            }
        }
        public override float height
        {
            get
            {
                return 0.1F;
            }
        }
        public override bool solid
        {
            get
            {
                return false;
            }
            set
            {
                base.solid = value;
            }
        }
        /// <summary>
        /// The first call sets every face to 4 and 1. Each call then checks GameState.objects for
        /// another object at exactly POS that is solid or a Crate. If one is found,
        /// powerchange(true) goes to every object with the target uid. If none is found,
        /// powerchange(false) goes to the first such object.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            int i;
            if (!set)
            {
                cubeToDraw.sides = new float[6, 6];
                cubeToDraw.isConstructed = false;
                cubeToDraw.sides[0, 0] = 4;
                cubeToDraw.sides[1, 0] = 4;
                cubeToDraw.sides[2, 0] = 4;
                cubeToDraw.sides[3, 0] = 4;
                cubeToDraw.sides[4, 0] = 4;
                cubeToDraw.sides[5, 0] = 4;
                for (i = 0; i < 6; i++)
                    cubeToDraw.sides[i, 1] = 1;
                set = true;
            }

            foreach (PhysObj o in GameState.objects)
            {
                if (o.POS == POS && o != this && (o.solid || o is Crate))
                {
                    foreach (PhysObj obj in GameState.objects)
                    {
                        PhysObj o2 = obj;
                        if (o2.uid == controlling)
                        {
                            o2.powerchange(true);
                            pressed = true;
                        }
                    }
                }
            }
            if (!pressed)
            {
                foreach (PhysObj obj in GameState.objects)
                {
                    PhysObj o2 = obj;
                    if (o2.uid == controlling)
                    {
                        o2.powerchange(false);
                        break;
                    }
                }
            }
            pressed = false;

            // Only the first object with the target uid is used. While GameState.viewelectric is
            // on, the point one unit below the button is added to startelectric and the target's
            // position to endelectric, but only if that point is not there yet. When viewelectric
            // is off, both entries are removed, so the two lists change in pairs.
            foreach (PhysObj obj in GameState.objects)
            {
                PhysObj o2 = obj;
                if (o2.uid == controlling)
                {
                    if(GameState.viewelectric && !GameState.startelectric.Contains(POS + new Vector3(0, -1, 0)))
                    {
                        Vector3 add = POS;
                        add.Y -= 1;
                        GameState.startelectric.Add(add);
                        GameState.endelectric.Add(o2.POS);
                    }
                    else if(!GameState.viewelectric && GameState.startelectric.Contains(POS + new Vector3(0, -1, 0)))
                    {
                        Vector3 add = POS;
                        add.Y -= 1;
                        GameState.startelectric.Remove(add);
                        GameState.endelectric.Remove(o2.POS);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Draws the cube 0.99 below POS. It turns ambeffect's nolight on only for this draw and
        /// then turns it off again, so objects drawn afterwards are still lit.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Vector3 offset = this.POS;
            offset.Y -= 0.99F;
            Resources.ambeffect.Parameters["World"].SetValue(Matrix.CreateTranslation(offset));
            Resources.ambeffect.Parameters["nolight"].SetValue(true);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            this.cubeToDraw.RenderToDevice(graphicsDevice);
            Resources.ambeffect.Parameters["nolight"].SetValue(false);
        }

        /// <summary>
        /// Writes a button element with x, y, z and the controlled uid as c.
        /// </summary>
        public override void save(System.Xml.XmlWriter  writer)
        {
            writer.WriteStartElement("button");
            writer.WriteAttributeString("x", this.POS.X.ToString());
            writer.WriteAttributeString("y", this.POS.Y.ToString());
            writer.WriteAttributeString("z", this.POS.Z.ToString());
            writer.WriteAttributeString("c", this.controlling.ToString());
            writer.WriteEndElement();
        }
    }
}
