/*
 * A goal block that is solid and 2 units tall; landing on top of it starts a short countdown,
 * after which the level result is stored and play moves on. When the countdown ends, Update saves
 * a new best time to times.xml and a new lowest move count to scores.xml, may send the move count
 * to a high-score server, picks the next level and raises GameState.changelevel. The first Update
 * also sets the face values that Draw renders, so Update must run before the first Draw.
 */
using System;
using System.Net;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;

namespace Six_Sided_Sanctuary
{
    class Finish : PhysObj
    {
        ManualCube cubeToDraw2 = new ManualCube(new Vector3(1f, 1f, 1f), Vector3.Zero);
        /// <summary>
        /// Delay in milliseconds between landing and recording the result. It only counts down once
        /// finished is true; at about 16.7 ms per frame it runs out after six frames.
        /// </summary>
        double finishtimer = 100;
        bool finished = false;
        /// <summary>
        /// Guards the one-time face setup in Update.
        /// </summary>
        bool set = false;
        /// <summary>
        /// Reads always return true, so the block blocks movement whatever value was stored in the
        /// base through the setter.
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

        public override float height
        {
            get
            {
                return 2f;
            }
        }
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
            if (finished)
            {
                finishtimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            if (finishtimer <= 0)
            {
                // A stored time of 0 counts as no record, so the first clear of a level is always
                // saved. Example: stored 45000 and leveltimer 38000 gives a rewrite, and stored
                // 38000 with leveltimer 40000 gives none. The times array is indexed by
                // currentlevel - 1.
                if ((Player.leveltimer < GameState.times[GameState.currentlevel - 1] || GameState.times[GameState.currentlevel - 1] == 0))
                {
                    GameState.times[GameState.currentlevel - 1] = Player.leveltimer;
                    // The whole file is rewritten with one lev element per level, not only the
                    // level just played.
                    XmlWriter writer = XmlWriter.Create("times.xml");
                    try
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("Times");

                        foreach (double score in GameState.times)
                        {
                            // The cast drops the fraction, so 38123.7 is written as "38123".
                            int result = (int)score;
                            writer.WriteStartElement("lev");
                            writer.WriteAttributeString("time", result.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Close();
                    }
                    finally
                    {
                        // Disposing in finally releases the file even when a write throws before
                        // Close is reached.
                        if (writer != null)
                            ((IDisposable)writer).Dispose();
                    }
                }
                // Only a strictly lower move count replaces the stored one. An equal count
                // rewrites nothing and submits nothing.
                if (GameState.scores[GameState.currentlevel - 1] > Player.movecount)
                {
                    GameState.scores[GameState.currentlevel - 1] = Player.movecount;
                    XmlWriter writer = XmlWriter.Create("scores.xml");
                    try
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("Scores");

                        foreach (int score in GameState.scores)
                        {
                            writer.WriteStartElement("lev");
                            writer.WriteAttributeString("score", score.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Close();
                    }
                    finally
                    {
                        if (writer != null)
                            ((IDisposable)writer).Dispose();
                    }
                    if (Game1.online)
                    {
                        // Unlike the score arrays, levels is read at currentlevel itself, not at
                        // currentlevel - 1. The levels named overworld and tutorial are never
                        // submitted.
                        if (GameState.levels[GameState.currentlevel] != "overworld" && GameState.levels[GameState.currentlevel] != "tutorial")
                        {
                            // A blocking request on the game thread; a server that cannot be
                            // reached is let go, so the level change below still runs.
                            try
                            {
                                // Sends a GET request carrying the player id, the level name and
                                // the move count; the response text is discarded.
                                using (WebClient client = new WebClient())
                                    client.DownloadString("http://highscores.example/highscore.php?mode=submit&name=" + Game1.uid + "&level=" + GameState.levels[GameState.currentlevel] + "&score=" + Player.movecount);
                                Console.WriteLine("ASD");
                            }
                            catch (WebException)
                            {
                            }
                        }
                    }
                }
                // Each of the listed levels leads to level 28, levels 30 and 32 lead to 33 with a
                // fixed map position, and every other level leads to 17.
                if (GameState.currentlevel == 27 || GameState.currentlevel == 25 || GameState.currentlevel == 24 || GameState.currentlevel == 23 || GameState.currentlevel == 22 || GameState.currentlevel == 31)
                {
                    GameState.currentlevel = 28;
                }
                else if (GameState.currentlevel == 30 || GameState.currentlevel == 32)
                {
                    GameState.currentlevel = 33;
                    GameState.mappos = new Vector3(-4, 2, 4);
                }
                else
                    GameState.currentlevel = 17;
                // Set after currentlevel has changed, so the switch sees the new level number.
                GameState.changelevel = true;
            }
            // The first Update gives every face the same two values (column 1 = 1, column 0 = 5).
            // Clearing isConstructed makes the cube rebuild with them.
            if (!set)
            {
                cubeToDraw2.sides = new float[6, 6];
                cubeToDraw2.isConstructed = false;
                for (int x = 0; x < 6; x++)
                {
                    cubeToDraw2.sides[x, 1] = 1;
                }
                for (int x = 0; x < 6; x++)
                {
                    cubeToDraw2.sides[x, 0] = 5;
                }
                set = true;
            }
            Rectangle pbbox = new Rectangle((int)POS.X, (int)POS.Z, 2, 2);
            Rectangle bbox = new Rectangle((int)GameState.player.POS.X, (int)GameState.player.POS.Z, 2, 2);
        }

        /// <summary>
        /// Only starts the countdown. Repeated landings just set the flag again and do not restart
        /// the timer.
        /// </summary>
        public override void abovecollide(Player player)
        {
            finished = true;
        }

        /// <summary>
        /// No world matrix is set here, so the cube renders with whatever parameters the effect
        /// already holds.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector3 CameraPosition, GraphicsDevice graphicsDevice, Effect effect)
        {
            Vector3 pos = POS;
            pos.X -= 2;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            cubeToDraw2.RenderToDevice(graphicsDevice);
        }

        /// <summary>
        /// Coordinates are written with the current culture's number format.
        /// </summary>
        public override void save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("finish");
            writer.WriteAttributeString("x", POS.X.ToString());
            writer.WriteAttributeString("y", POS.Y.ToString());
            writer.WriteAttributeString("z", POS.Z.ToString());
            writer.WriteEndElement();
        }
    }
}
