/*
 * Holds the game's textures, models, fonts, shader, songs and sound effects as public static
 * fields, so any class can reach an asset as Resources.name without being passed a reference. The
 * load method fills the fields through a ContentManager by asset name and builds one texture in
 * code from the GraphicsDevice. Apart from the listener and emitter, every field is null until
 * load runs, so load has to be called once the graphics device exists and before anything draws or
 * plays these assets. Because the fields are static, every class reads the same instances.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Static store with no instance state; all members are reached through the type name.
    /// </summary>
    class Resources
    {
        /// <summary>
        /// The texture fields here and below are filled from content assets, except blank, which
        /// load builds in memory.
        /// </summary>
        public static Texture2D optionsmenu;
        public static Texture2D cubeTexture, messageTexture, pillartex;
        public static Model cube, pillar;
        public static SpriteFont font, small;
        public static Texture2D particles;
        public static Texture2D menu;
        /// <summary>
        /// One white pixel made in code rather than loaded, so it can be stretched to any rectangle
        /// and tinted with a draw color to paint solid shapes.
        /// </summary>
        public static Texture2D blank;
        public static Texture2D ui;
        public static Model minecart;
        public static Model tv;
        /// <summary>
        /// Custom shader loaded from the "Ambient" asset; it holds no parameter values until
        /// something sets them.
        /// </summary>
        public static Effect ambeffect;
        public static Texture2D titlescreen;
        public static SpriteFont bigmenu;
        public static Texture2D vignette;
        public static Texture2D water,lilly;
        public static Texture2D grassfloatside;
        public static Texture2D speech;
        public static Texture2D levelicon;
        public static Texture2D textentry,transition,buttons;
        public static Texture2D conveyoranim;
        public static Texture2D timerbutton;
        public static Texture2D skybox,skybox2,doora,doorb;

        /// <summary>
        /// Songs go through MediaPlayer, which plays one Song at a time, unlike SoundEffects, which
        /// can overlap.
        /// </summary>
        public static Song smenuintro;
        public static Song smenu;
        /// <summary>
        /// Loaded in groups by area; the numbered ones are separate tracks and nothing here decides
        /// which plays.
        /// </summary>
        public static Song grassysong1, grassysong2, grassysong3, grassysong4, grassysong5, grassysong6, overworld, metasong1, metasong2, templesong, citysong1, citysong2;
        public static SoundEffect ping;

        /// <summary>
        /// The only fields with initializers, so these two exist as soon as the type is first used,
        /// before load. There is one shared pair, so any code that moves them changes the 3D
        /// position used by every sound that is applied against them.
        /// </summary>
        public static AudioListener listener = new AudioListener();
        public static AudioEmitter emitter = new AudioEmitter();

        public static Texture2D swiftPanel;


        /// <summary>
        /// Numbered fields are alternate takes of the same cue. dystopianhubsong is declared here
        /// as a SoundEffect even though it is loaded from the Music folder, so it plays through
        /// SoundEffect calls and not MediaPlayer.
        /// </summary>
        public static SoundEffect menuCuberot1, menuCuberot2, menuCuberot3, menuCuberot4,
                                  menuHover1, menuHover2, menuHover3, menuHover4,
                                  menuSelect1, menuSelect2, menuSelect3, menuSelect4, timer1,
                                  timer2, timer3, timer4, timer5, timer6, timer7, timer8, dystopianhubsong,
                                  flipnormal,flipreverse;

        /// <summary>
        /// The steam vent sound comes in three stages (start, loop, end), each with three variants.
        /// </summary>
        public static SoundEffect Box1, Box2, Box3, Box4,
                                  Ventstart1, Ventstart2, Ventstart3,
                                  Ventloop1, Ventloop2, Ventloop3,
                                  Ventend1, Ventend2, Ventend3;

        /// <summary>
        /// Rolling sounds grouped by surface or movement type, with three or four variants per
        /// group.
        /// </summary>
        public static SoundEffect EmptyRoll1, EmptyRoll2,
                                  EmptyRoll3, EmptyRoll4,
                                  VelcroRoll1, VelcroRoll2,
                                  VelcroRoll3,
                                  WoodGroundRoll1, WoodGroundRoll2,
                                  WoodGroundRoll3, WoodGroundRoll4,
                                  WoodSpeedRoll1, WoodSpeedRoll2,
                                  WoodSpeedRoll3,
                                  AntiGravGroundRoll1, AntiGravGroundRoll2,
                                  AntiGravGroundRoll3, AntiGravGroundRoll4,
                                  AntiGravAirRoll1, AntiGravAirRoll2,
                                  AntiGravAirRoll3,
                                  BounceRoll1, BounceRoll2,
                                  BounceRoll3, WaterRoll1,
                                  WaterRoll2, WaterRoll3,
                                  WaterRoll4, GrassRoll1,
                                  GrassRoll2, GrassRoll3,
                                  GrassRoll4, ConcreteRoll1,
                                  ConcreteRoll2,ConcreteRoll3,
                                  ConcreteRoll4;
       
        public static SoundEffect death1, death2;

        public static SoundEffect boxrespawn;

        /// <summary>
        /// Content must already point at the built content folder. Asset names are relative to it
        /// and have no file extension. Each field is assigned in the order written, so if one asset
        /// is missing, Content.Load throws and the method stops there, leaving every later field
        /// null. Content.Load caches by name, so a second call returns the same objects. blank is
        /// the exception: it is created anew on each call, and ContentManager.Unload does not
        /// dispose it because the manager did not load it.
        /// </summary>
        public static void load(ContentManager Content, GraphicsDevice graphics)
        {
            // Loaded first, ahead of the timer sounds, though nothing in this method depends on
            // that order.
            optionsmenu = Content.Load<Texture2D>("optionsscreen");
            // Eight timer variants from the Objects folder, numbered 01 to 08.
            timer1 = Content.Load<SoundEffect>("Sounds/Objects/FX_Object_Timer_01");
            timer2 = Content.Load<SoundEffect>("Sounds/Objects/FX_Object_Timer_02");
            timer3 = Content.Load<SoundEffect>("Sounds/Objects/FX_Object_Timer_03");
            timer4 = Content.Load<SoundEffect>("Sounds/Objects/FX_Object_Timer_04");
            timer5 = Content.Load<SoundEffect>("Sounds/Objects/FX_Object_Timer_05");
            timer6 = Content.Load<SoundEffect>("Sounds/Objects/FX_Object_Timer_06");
            timer7 = Content.Load<SoundEffect>("Sounds/Objects/FX_Object_Timer_07");
            timer8 = Content.Load<SoundEffect>("Sounds/Objects/FX_Object_Timer_08");
            // The pillar texture comes from the "floatinggrasstex" asset; the field name and the
            // asset name differ, so search by the asset name when changing the art.
            pillartex = Content.Load<Texture2D>("floatinggrasstex");
            cubeTexture = Content.Load<Texture2D>("cubeTexB");
            // Models carry their own meshes and default effects; drawing code decides whether to
            // use cubeTexture on cube.
            cube = Content.Load<Model>("Cube");
            pillar = Content.Load<Model>("pillar");
            minecart = Content.Load<Model>("Minecartmod");
            tv = Content.Load<Model>("tvmod");
            font = Content.Load<SpriteFont>("Messages");
            small = Content.Load<SpriteFont>("SmallMenu");
            messageTexture = Content.Load<Texture2D>("messageTex");
            particles = Content.Load<Texture2D>("particle");
            ui = Content.Load<Texture2D>("ui");
            menu = Content.Load<Texture2D>("menuTex");
            // Needs a live GraphicsDevice, which is why load takes one beyond the ContentManager.
            blank = new Texture2D(graphics, 1, 1);
            // SetData needs exactly one element per pixel: for this 1 by 1 texture, 1 × 1 = 1
            // element, so the single-element array fits, and any size change needs a matching
            // array length.
            blank.SetData(new[] { Color.White });
            ping = Content.Load<SoundEffect>("Sounds/ping");
            ambeffect = Content.Load<Effect>("Ambient");

            // Loading a Song only prepares it; nothing plays until MediaPlayer is told to.
            smenu = Content.Load<Song>("Music/menu");
            smenuintro = Content.Load<Song>("Music/menuintro");
            overworld = Content.Load<Song>("Music/SSS_Music_Overworld_Loop");

            titlescreen = Content.Load<Texture2D>("titlescreen");
            grassfloatside = Content.Load<Texture2D>("grassfloat");
            bigmenu = Content.Load<SpriteFont>("bigmenu");
            transition = Content.Load<Texture2D>("transition");
            // The asset name is spelled "conveyeranim" while the field is conveyoranim; the string
            // must match the built asset file exactly.
            conveyoranim = Content.Load<Texture2D>("conveyeranim");
            timerbutton = Content.Load<Texture2D>("timeswitch");
            swiftPanel = Content.Load<Texture2D>("swiftpanel");
            skybox = Content.Load<Texture2D>("skybox");
            skybox2 = Content.Load<Texture2D>("skybox2");
            doora = Content.Load<Texture2D>("doora");
            doorb= Content.Load<Texture2D>("doorb");


            // Sound for a box reappearing, loaded directly from the Sounds root rather than a
            // subfolder.
            boxrespawn = Content.Load<SoundEffect>("Sounds/SSS_Object_BoxRespawn");
            
            // Meta loops 01 and 02 map to metasong1 and metasong2 in order.
            metasong1= Content.Load<Song>("Music/SSS_Music_Meta_Loop_01");
            metasong2 = Content.Load<Song>("Music/SSS_Music_Meta_Loop_02");

            templesong=Content.Load<Song>("Music/SSS_Music_Temple_Loop");

            // Loaded as an ordinary texture; how it is layered over the scene is up to the drawing
            // code.
            vignette = Content.Load<Texture2D>("vignette");

            water = Content.Load<Texture2D>("wateranim");
            lilly = Content.Load<Texture2D>("lilly");
            speech = Content.Load<Texture2D>("speech");
            levelicon = Content.Load<Texture2D>("levelicon");
            textentry = Content.Load<Texture2D>("textentry");

            // The "uibuttons" asset is stored in the field named buttons.
            buttons = Content.Load<Texture2D>("uibuttons");

            // Paired sounds for a switch flipping one way and back.
            flipnormal = Content.Load<SoundEffect>("Sounds/Objects/SSS_Objects_FlipSwitch_Normal");
            flipreverse = Content.Load<SoundEffect>("Sounds/Objects/SSS_Objects_FlipSwitch_Reverse");


            // Four menu cube rotation variants; the hover and select groups below follow the same
            // 01 to 04 numbering.
            menuCuberot1 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Cube_Rotate_01");
            menuCuberot2 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Cube_Rotate_02");
            menuCuberot3 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Cube_Rotate_03");
            menuCuberot4 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Cube_Rotate_04");

            menuHover1 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Hover_01");
            menuHover2 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Hover_02");
            menuHover3 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Hover_03");
            menuHover4 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Hover_04");

            // Anti-gravity air rolls have three variants; the ground set further down has four.
            AntiGravAirRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_AntiGrav_Air_01");
            AntiGravAirRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_AntiGrav_Air_02");
            AntiGravAirRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_AntiGrav_Air_03");

            VelcroRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Velcro_01");
            VelcroRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Velcro_02");
            VelcroRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Velcro_03");

            BounceRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Bounce_01");
            BounceRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Bounce_02");
            BounceRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Bounce_03");

            menuSelect1 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Select_01");
            menuSelect2 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Select_02");
            menuSelect3 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Select_03");
            menuSelect4 = Content.Load<SoundEffect>("Sounds/Menu/SSS_Menu_Select_04");

            // The four box sounds all load the Grass versions of the box asset.
            Box1 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_Box_Grass_01");
            Box2 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_Box_Grass_02");
            Box3 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_Box_Grass_03");
            Box4 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_Box_Grass_04");

            // Start, loop and end variants share a number, so variant 2 of each stage has the same
            // suffix _02.
            Ventstart1 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_LoopStart_01");
            Ventstart2 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_LoopStart_02");
            Ventstart3 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_LoopStart_03");

            Ventloop1 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_Loop_01");
            Ventloop2 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_Loop_02");
            Ventloop3 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_Loop_03");

            Ventend1 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_LoopEnd_01");
            Ventend2 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_LoopEnd_02");
            Ventend3 = Content.Load<SoundEffect>("Sounds/Objects/SSS_Object_SteamVent_LoopEnd_03");

            // Empty, wood, water, grass and concrete roll sets each have four variants.
            EmptyRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Empty_01");
            EmptyRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Empty_02");
            EmptyRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Empty_03");
            EmptyRoll4 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Empty_04");

            WoodGroundRoll1=Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Wood_01");
            WoodGroundRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Wood_02");
            WoodGroundRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Wood_03");
            WoodGroundRoll4 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Wood_04");

            // The WoodSpeedRoll fields load the "Speed" roll assets, not the Wood ones.
            WoodSpeedRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Speed_01");
            WoodSpeedRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Speed_02");
            WoodSpeedRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Speed_03");

            AntiGravGroundRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_AntiGrav_Ground_01");
            AntiGravGroundRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_AntiGrav_Ground_02");
            AntiGravGroundRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_AntiGrav_Ground_03");
            AntiGravGroundRoll4 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_AntiGrav_Ground_04");


            // Surface rolls come from the Surface subfamily of player sound names.
            WaterRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Water_01");
            WaterRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Water_02");
            WaterRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Water_03");
            WaterRoll4 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Water_04");

            GrassRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Grass_01");
            GrassRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Grass_02");
            GrassRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Grass_03");
            GrassRoll4 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Grass_04");

            ConcreteRoll1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Concrete_01");
            ConcreteRoll2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Concrete_02");
            ConcreteRoll3 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Concrete_03");
            ConcreteRoll4 = Content.Load<SoundEffect>("Sounds/Player/SSS_Roll_Surface_Concrete_04");

            // Two death variants for the player.
            death1 = Content.Load<SoundEffect>("Sounds/Player/SSS_Player_Death_01");
            death2 = Content.Load<SoundEffect>("Sounds/Player/SSS_Player_Death_02");

            // The six grassysong fields map in order to Set1 tracks 01 to 06.
            grassysong1 = Content.Load<Song>("Music/SSS_Music_Set1_01");
            grassysong2 = Content.Load<Song>("Music/SSS_Music_Set1_02");
            grassysong3 = Content.Load<Song>("Music/SSS_Music_Set1_03");
            grassysong4 = Content.Load<Song>("Music/SSS_Music_Set1_04");
            grassysong5 = Content.Load<Song>("Music/SSS_Music_Set1_05");
            grassysong6 = Content.Load<Song>("Music/SSS_Music_Set1_06");
            // citysong1 loads City loop 03 and citysong2 loads loop 01, so the field numbers do
            // not match the asset numbers.
            citysong1 = Content.Load<Song>("Music/SSS_City_Loop_03");
            citysong2 = Content.Load<Song>("Music/SSS_City_Loop_01");

            // Loaded last. As a SoundEffect it is fully loaded into memory rather than streamed
            // like a Song, and looping it needs a SoundEffectInstance with IsLooped set.
            dystopianhubsong = Content.Load<SoundEffect>("Music/SSS_Music_Dystopia_Loop");
        }
    }
}
