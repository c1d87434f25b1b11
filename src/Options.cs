/*
 * Runs the options screen. Each frame, Update reads the keyboard and moves a highlight over nine
 * setting rows. After Controls is confirmed, the highlight moves over twelve key-binding rows
 * instead. Draw paints whichever page is active, using the same sel and controls fields. The
 * toggle flags, volume, resolution and key array are static, so other code reads them directly.
 * Changes to sound, music, resolution and fullscreen go to the audio engine, MediaPlayer and
 * graphics device as soon as they are made. Pressing the cancel key calls saveoptions, which
 * writes everything to options.xml, and returns to the title scene; loadkeys reads only the key
 * bindings back from that file.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Six_Sided_Sanctuary
{
    public class Options
    {
        List<MenuButton> buttons = new List<MenuButton>();
        /// <summary>
        /// Row names for the controls page. The first eleven are also the XML element names in
        /// saveoptions and are matched by loadkeys. Index 11, Back, has no key and is the row that
        /// leaves the page.
        /// </summary>
        public static string[] controllabels = new string[12] { "Down", "Up", "Left", "Right", "Camup", "Camdown", "Camleft", "Camright", "Confirm", "Cancel", "Restart", "Back" };
        public static byte column = 0;
        /// <summary>
        /// On/off flags indexed by options row. Only indices below tf (0 to 5: hints, counter,
        /// lighting, FPS, music, fullscreen) are ever toggled, saved or drawn as True/False.
        /// </summary>
        public static bool[] selected = new bool[9];
        /// <summary>
        /// Current bindings, aligned by index with controllabels: 0 to 3 are down/up/left/right, 4
        /// to 7 are camera, 8 is confirm, 9 is cancel and 10 is restart. Update uses indices 0, 1,
        /// 2, 3, 8 and 9 for menu navigation, so rebinding them also changes the menu keys.
        /// </summary>
        public static Keys[] controlkeys = new Keys[11] { Keys.Down, Keys.Up, Keys.Left, Keys.Right, Keys.W, Keys.S, Keys.A, Keys.D, Keys.X, Keys.C, Keys.R };
        /// <summary>
        /// True while the key-binding page is shown; sel then indexes controllabels instead of
        /// rowlabels.
        /// </summary>
        bool controls = false;
        string[] rowlabels = new string[9] { "Hints", "Counter", "Lighting", "FPS", "Music", "Fullscreen", "Sound Effects", "Resolution", "Controls" }; 
        /// <summary>
        /// Rows with an index below this are boolean toggles; rows 6 (volume), 7 (resolution) and 8
        /// (controls) are handled separately.
        /// </summary>
        int tf = 6;
        /// <summary>
        /// Milliseconds left before the next key is accepted. Every handled press resets it to 200,
        /// so a held key repeats about five times a second rather than every frame.
        /// </summary>
        double scrolltimer = 200;
        /// <summary>
        /// sel is the highlighted row on the active page. waitonkey is set after confirming a
        /// binding row and means the next pressed key becomes that binding.
        /// </summary>
        byte sel = 0; bool waitonkey = false;
        /// <summary>
        /// Index into Game1.resolutions of the chosen size; it starts at 0 each time an Options
        /// object is created.
        /// </summary>
        int  resselect = 0;
        /// <summary>
        /// Handles at most one round of input per timer expiry, since every key check sits inside
        /// the scrolltimer test. The hover sound is played once at the end, so a single random
        /// sound plays even if several moves happen in one frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            bool hoversound = false;
            KeyboardState keystate = Keyboard.GetState();
            scrolltimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if (scrolltimer <= 0)
            {
                // Up is checked before the page split, so it works on both pages; sel stops at 0.
                if (keystate.IsKeyDown(controlkeys[1]) && sel > 0)
                {
                    hoversound = true;
                    sel--;
                    scrolltimer = 200;
                }
                // Cancel saves and leaves, but it is ignored while a binding is being captured, so
                // the cancel key itself can be bound.
                if (keystate.IsKeyDown(controlkeys[9]) && !waitonkey)
                {
                    saveoptions();
                    Game1.scene = Game1.SCENES.Title;
                    scrolltimer = 200;
                }
                if (!controls)
                {
                    // Options page rows run from 0 to 8, so Down stops at Controls.
                    if (keystate.IsKeyDown(controlkeys[0]) && sel < 8)
                    {
                        sel++;
                        scrolltimer = 200;
                        hoversound = true;
                    }
                    if (sel == 6)
                    {
                        //volume down
                        if (keystate.IsKeyDown(controlkeys[2]) && Title.volume > 0)
                        {
                            // Volume moves in tenths. Float rounding can leave a result just
                            // outside 0 to 1, which the following check clamps.
                            Title.volume -= 0.1f;
                            if (Title.volume < 0)
                                Title.volume = 0f;
                            scrolltimer = 200;
                                // The new level goes to both the XACT Default category and
                                // SoundEffect.MasterVolume, so cue-based and SoundEffect-based
                                // sounds follow the same setting.
                                AudioCategory snd = Game1.engine.GetCategory("Default");
                                snd.SetVolume(Title.volume);
                                SoundEffect.MasterVolume = Title.volume;
                            // Played after the change, so it is heard at the new volume.
                            Resources.menuSelect1.Play(); 
                        }
                        //volume up
                        if (keystate.IsKeyDown(controlkeys[3]) && Title.volume < 1f)
                        {
                            Title.volume += 0.1f;
                            if (Title.volume > 1)
                                Title.volume = 1f;
                            scrolltimer = 200;
                            AudioCategory snd = Game1.engine.GetCategory("Default");
                            snd.SetVolume(Title.volume);
                            SoundEffect.MasterVolume = Title.volume;
                            Resources.menuSelect1.Play(); 
                        }
                    }
                    if (sel == 7)
                    {
                        // Left steps to the previous entry in Game1.resolutions and applies it at
                        // once; resselect never goes below 0.
                        if (keystate.IsKeyDown(controlkeys[2]) && resselect > 0)
                        {
                            hoversound = true;
                            scrolltimer = 200;
                            resselect -= 1;
                            Game1.screensize = Game1.resolutions[resselect];
                            Game1.graphics.PreferredBackBufferWidth = (int)Game1.screensize.X;
                            Game1.graphics.PreferredBackBufferHeight = (int)Game1.screensize.Y;
                            // The game draws in a 640x480 space, so the stretch matrix scales by
                            // the back-buffer size over that; for 1280x960 the scale is 2 on both
                            // axes.
                            Game1.screenstretchmatrix = Matrix.CreateScale(
                                                                Game1.graphics.PreferredBackBufferWidth / 640f,
                                                                Game1.graphics.PreferredBackBufferHeight / 480f,
                                                                1f);
                            // ApplyChanges is what actually resizes the back buffer; the Preferred
                            // values have no effect until it runs.
                            Game1.graphics.ApplyChanges();
                        }
                        // Right is bounded by the last list index, so resselect stays a valid
                        // index into Game1.resolutions.
                        if (keystate.IsKeyDown(controlkeys[3]) && resselect < (Game1.resolutions.Count-1))
                        {
                            hoversound = true;
                            scrolltimer = 200;
                            resselect += 1;
                            Game1.screensize = Game1.resolutions[resselect];
                            Game1.graphics.PreferredBackBufferWidth = (int)Game1.screensize.X;
                            Game1.graphics.PreferredBackBufferHeight = (int)Game1.screensize.Y;
                            Game1.screenstretchmatrix = Matrix.CreateScale(
                                                                Game1.graphics.PreferredBackBufferWidth / 640f,
                                                                Game1.graphics.PreferredBackBufferHeight / 480f,
                                                                1f);
                            Game1.graphics.ApplyChanges();
                        }

                    }
                    // Confirm plays the select sound on any row, but it only acts on toggle rows
                    // and the Controls row; on the volume and resolution rows it does nothing
                    // else.
                    if (keystate.IsKeyDown(controlkeys[8]))
                    {
                        Resources.menuSelect1.Play();
                        if (sel < tf)
                        {
                            selected[sel] = !selected[sel];
                            if (sel == 4)
                            {
                                //music here
                                if (selected[4])
                                {

                                    // Music row: the new flag resumes or pauses the current
                                    // MediaPlayer song rather than restarting it.
                                    MediaPlayer.Resume();
                                }
                                else
                                {
                                    MediaPlayer.Pause();
                                }
                            }
                            if (sel == 5)
                            {
                                // Fullscreen row: the flag is pushed to the graphics device
                                // immediately.
                                Game1.graphics.IsFullScreen = selected[5];
                                Game1.graphics.ApplyChanges();
                            }
                        }
                        if (sel == 8)
                        {
                            // Entering the controls page restarts the highlight at its first row,
                            // Down.
                            sel = 0;
                            controls = true;
                        }
                        scrolltimer = 200;
                    }
                }
                else
                {
                    if (!waitonkey)
                    {
                        // Controls page rows run from 0 to 11, the last being Back.
                        if (keystate.IsKeyDown(controlkeys[0]) && sel < 11)
                        {
                            hoversound = true;
                            sel = (byte)(sel + 1);
                            scrolltimer = 200;
                        }
                        if (keystate.IsKeyDown(controlkeys[8]))
                        {
                            Resources.menuSelect1.Play(); 
                            // Rows 0 to 10 have a key in controlkeys, and confirming one starts
                            // capture. Row 11 returns to the options page with sel reset to 0 (the
                            // Hints row) and a 300 ms pause.
                            if (sel <= 10)
                            {
                                waitonkey = true;
                                scrolltimer = 200;
                            }
                            else
                            {
                                controls = false;
                                sel = 0;
                                scrolltimer = 300;
                            }
                        }
                    }
                    else 
                    {
                        // Capture runs once the timer expires after confirm. The first key in
                        // GetPressedKeys becomes the binding, so if Confirm is still held at that
                        // moment, Confirm is what gets stored.
                        if (keystate.GetPressedKeys().Length > 0)
                        {
                            controlkeys[sel] = keystate.GetPressedKeys()[0];
                            waitonkey = false;
                            scrolltimer = 200;
                        }
                    }
                }
            }
            if (hoversound)
            {
                // Picks one of four hover sounds; Next(0, 4) returns 0 to 3.
                Random rand = new Random();
                int sound = rand.Next(0, 4);
                if (sound == 0)
                    Resources.menuHover1.Play();
                if (sound == 1)
                    Resources.menuHover2.Play();
                if (sound == 2)
                    Resources.menuHover3.Play();
                if (sound == 3)
                    Resources.menuHover4.Play();
            }
        }
        /// <summary>
        /// Draws in the 640x480 virtual space through screenstretchmatrix, so every coordinate here
        /// is in that space whatever the window size.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Game1.screenstretchmatrix);
            // The top 640x480 of optionsmenu is the background; the 511x26 strip below it, at y
            // 480, is the highlight bar.
            spriteBatch.Draw(Resources.optionsmenu, new Rectangle(0, 0, 640, 480), new Rectangle(0, 0, 640, 480), Color.White);
            // Rows are 29 pixels apart, so the bar for sel 3 is drawn at y 87.
            spriteBatch.Draw(Resources.optionsmenu, new Rectangle(0, sel * 29, 511, 26), new Rectangle(0, 480, 511, 26), Color.White);
            int i = 0; 
            if (!controls)
            {
                foreach (string ch in rowlabels)
                {
                    string text = ch + ":";
                    Color drawcolor = new Color(82, 161, 206);
                    // Each string is drawn twice, blue 2 pixels lower and then white on top, which
                    // gives a shadow.
                    spriteBatch.DrawString(Resources.font, text, new Vector2(12, (i * 29) + 7), drawcolor);
                    spriteBatch.DrawString(Resources.font, text, new Vector2(12, (i * 29) + 5), Color.White);
                    text = "";
                    // Only toggle rows show a True/False value; the Controls row gets no value
                    // text.
                    if (i < tf)
                    {
                        text = selected[i].ToString();
                    }
                    if (i == 6)
                    {
                        // Ten volume pips, 18 pixels apart, starting at x 240. Pip j uses the
                        // lower source image when j/10 exceeds the volume, so at a volume of
                        // exactly 0.5, pips 0 to 5 use the upper image and 6 to 9 the lower.
                        for (int j = 0; j < 10; j++)
                        {
                            int sec = 0;
                            if ((float)j / 10 > Title.volume)
                                sec = 24;
                            spriteBatch.Draw(Resources.ui, new Rectangle(240 + j * 18, i * 29 + 1, 16, 24), new Rectangle(64, sec, 16, 24), Color.White);
                        }
                    }
                    
                    if (i == 7)
                    {
                        // The resolution row shows the applied size, such as 640 X 480.
                        text = Game1.screensize.X + " X " + Game1.screensize.Y;
                    }
                    // Row 6 leaves text empty, so only its pips appear.
                    if (text != "")
                    {
                        spriteBatch.DrawString(Resources.font, text, new Vector2(240, (i * 29) + 7), drawcolor);
                        spriteBatch.DrawString(Resources.font, text, new Vector2(240, (i * 29) + 5), Color.White);
                    }
                    i++;
                }
            }
            else
            {
                for (i = 0; i < controllabels.Length; i++)
                {
                    string text = controllabels[i] + ":";
                    Color drawcolor = new Color(82, 161, 206);
                    spriteBatch.DrawString(Resources.font, text, new Vector2(12, (i * 29) + 7), drawcolor);
                    spriteBatch.DrawString(Resources.font, text, new Vector2(12, (i * 29) + 5), Color.White);
                    // Index 11, Back, has no entry in controlkeys, so only its label is drawn.
                    if (i <= 10)
                    {
                        text = controlkeys[i].ToString();
                        spriteBatch.DrawString(Resources.font, text, new Vector2(240, (i * 29) + 7), drawcolor);
                        spriteBatch.DrawString(Resources.font, text, new Vector2(240, (i * 29) + 5), Color.White);
                    }
                }
            }
            spriteBatch.End();
        }
        /// <summary>
        /// Writes every setting to options.xml in the working directory, replacing its contents.
        /// The screen calls it when it is left with Cancel.
        /// </summary>
        public static void saveoptions()
        {
            using (XmlWriter writer = XmlWriter.Create("options.xml"))
            {

                writer.WriteStartDocument();
                writer.WriteStartElement("Options");

                writer.WriteStartElement("hints");
                    writer.WriteAttributeString("Enabled", selected[0].ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("movecounter");
                    writer.WriteAttributeString("Enabled", selected[1].ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("lighting");
                    writer.WriteAttributeString("Enabled", selected[2].ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("fps");
                    writer.WriteAttributeString("Enabled", selected[3].ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("music");
                    writer.WriteAttributeString("Enabled", selected[4].ToString());
                writer.WriteEndElement();

                    writer.WriteStartElement("fullscreen");
                writer.WriteAttributeString("Enabled", selected[5].ToString());
                writer.WriteEndElement();

                    writer.WriteStartElement("sound");
                // Volume is stored as its float text, such as 0.5.
                writer.WriteAttributeString("level", Title.volume.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("resolution");
                writer.WriteAttributeString("width", Game1.screensize.X.ToString());
                writer.WriteAttributeString("height", Game1.screensize.Y.ToString());
                writer.WriteEndElement();

                // The account values held in Game1 are written into the same file as the options.
                writer.WriteStartElement("account");
                writer.WriteAttributeString("user", Game1.username);
                writer.WriteAttributeString("pass", Game1.password);
                writer.WriteEndElement();

                int i = 0;
                writer.WriteStartElement("keybindings");
                foreach (string ch in controllabels)
                {
                    // Only labels with a matching controlkeys entry are written, so the eleven
                    // bindings get elements named Down through Restart and Back is skipped.
                    if (i < controlkeys.Length)
                    {
                        writer.WriteStartElement(ch);
                        writer.WriteAttributeString("key", controlkeys[i].ToString());
                        writer.WriteEndElement();
                    }
                    i++;
                }
                writer.WriteEndElement();//keybindings

                writer.WriteEndDocument();
                writer.Close();
            }
        }
        /// <summary>
        /// Restores only key bindings from options.xml. For each start element whose name equals a
        /// controllabels entry (compared case-sensitively), its key attribute is parsed into the
        /// Keys value at that label's index. Other elements, such as hints or resolution, never
        /// match and are ignored. Enum.Parse throws if a matching element lacks a valid key name.
        /// </summary>
        public static void loadkeys()
        {
            using (XmlReader reader = XmlReader.Create("options.xml"))
            {
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        int j = 0;
                        foreach (string ch in controllabels)
                        {
                            if (ch == reader.Name)
                            {
                                controlkeys[j] = (Keys)Enum.Parse(typeof(Keys), reader["key"]);
                            }
                            j++;
                        }
                    }
                }
            }
        }

    }
}
