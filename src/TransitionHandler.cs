/*
 * Plays a two-curtain screen wipe that hides a scene or level change. Other code sets the static
 * request fields and transitioning; Update closes the curtains, swaps content while they cover the
 * screen, then opens them and resets, while Draw renders both halves at their current offsets.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace Six_Sided_Sanctuary
{
    class TransitionHandler
    {
        public static bool transitioning = false;
        public static byte scenetoload = 0;
        public static int maptoload = 0;
        public static bool changedaftertrans = false;
        /// <summary>
        /// Left and right curtain offsets; at -640 and 640 both 640-wide halves sit just off
        /// screen.
        /// </summary>
        int x1 = -640;
        int x2 = 640;
        int speed = 16;

        /// <summary>
        /// Counts down in milliseconds; each time it runs out, speed grows by 2. It is not reset
        /// when a transition ends.
        /// </summary>
        double speeduptimer = 300;

        bool tripone = true;
        
        public void Update(GameTime gameTime)
        {
            if (transitioning == true)
            {
                //Moving the curtains!
                if (tripone)
                {
                    // Without speedups, x1 takes 608 / 16 = 38 updates to go from -640 to -32.
                    x1 += speed;
                    x2 -= speed;
                }
                else
                {
                    x1 -= speed;
                    x2 += speed;
                }

                //Tripping phase one stuff!
                if (tripone && x1 >= -32)
                {
                    // Once the left curtain is within 32 pixels of closing, the swap happens
                    // exactly once and the curtains reverse on the next update.
                    tripone = false;

                    GameState.leavelevel = false;
                    //Before it goes off screen, do stuff!
                    foreach (Cue cue in Game1.cues)
                        cue.Stop(AudioStopOptions.Immediate);
                    foreach (SoundEffectInstance semy in Game1.seinstances)
                    {
                        if (semy != null)
                        {
                            semy.Stop();
                        }
                    }
                    Game1.seinstances.Clear();
                    Game1.cues.Clear();

                    // Scene 2 means a level load by index; any other value switches Game1.scene
                    // directly.
                    if (scenetoload == 2)
                    {
                        GameState.load(GameState.levels[maptoload] + ".xml");
                        GameState.currentlevel = maptoload;
                        MediaPlayer.Stop();

                        //We changed after transition, it changes back once we get back.
                        changedaftertrans = false;

                        if (GameState.currentlevel == 17)
                            MediaPlayer.Play(Resources.overworld);
                    }
                    else
                    {
                        Game1.scene = scenetoload;
                    }
                }

                //Tripping phase 2
                if (!tripone && x1 <= -640)
                {
                    // Snapping back undoes any overshoot from the last step, ready for the next
                    // request at starting speed.
                    x1 = -640;
                    x2 = 640;
                    transitioning = false;
                    tripone = true;
                    speed = 16;
                    AudioCategory fadeoutstop = Game1.engine.GetCategory("Default");
                    fadeoutstop.Stop(AudioStopOptions.Immediate);

                    if (scenetoload == 0)
                    {
                        MediaPlayer.Play(Resources.smenu);
                    }
                }
                

                //Controls how it speeds up!
                speeduptimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                if (speeduptimer <= 0)
                {
                    speed += 2;
                    speeduptimer = 300;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, Game1.screenstretchmatrix);
            spriteBatch.Draw(Resources.transition, new Rectangle(x1, 0, 640, 480), new Rectangle(0,0,640,480), Color.White);
            // The right half reuses the same texture region mirrored horizontally.
            spriteBatch.Draw(Resources.transition, new Rectangle(x2, 0, 640, 480), new Rectangle(0,0,640,480), Color.White, 0f, new Vector2(), SpriteEffects.FlipHorizontally, 0);
            spriteBatch.End();
        }

    }
}
