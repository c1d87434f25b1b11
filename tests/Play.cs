using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Control = System.Windows.Forms.Control;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Six_Sided_Sanctuary.Tests
{
    /// <summary>
    /// Starts the game as Program does, in a working folder holding the shipped data, with every
    /// static of the game and of the XNA stand-in back at its first value, and steps it a frame at
    /// a time with keys pressed through the stand-in's keyboard.
    /// </summary>
    class Play
    {
        static Control window, editor;
        public Game1 game;
        public string folder;
        public bool exited;

        public Play(string folder = null)
        {
            foreach (Control open in new[] { window, editor })
                if (open != null && !open.IsDisposed)
                    open.Dispose();
            foreach (Type type in typeof(Game1).Assembly.GetTypes().Concat(typeof(Game).Assembly.GetTypes()))
            {
                if (type.ContainsGenericParameters)
                    continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                if (type.TypeInitializer != null)
                    type.TypeInitializer.Invoke(null, null);
            }
            this.folder = folder ?? Path.Combine(Path.GetTempPath(), "sss-" + Guid.NewGuid().ToString("N"));
            if (folder == null)
            {
                Directory.CreateDirectory(Path.Combine(this.folder, "Levels"));
                string shipped = AppDomain.CurrentDomain.BaseDirectory;
                foreach (string file in new[] { "levellist.xml", "options.xml" }.Concat(Directory.GetFiles(Path.Combine(shipped, "Levels")).Select(f => Path.Combine("Levels", Path.GetFileName(f)))))
                    File.Copy(Path.Combine(shipped, file), Path.Combine(this.folder, file));
            }
            Environment.CurrentDirectory = this.folder;
            Editor form = new Editor();
            game = new Game1(form.getDrawSurface(), false);
            editor = form;
            window = Control.FromHandle(game.Window.Handle);
            game.Exiting += (s, e) => exited = true;
            Frames(20);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                game.Tick();
        }

        /// <summary>
        /// Holds the key for one frame, then lets the game run on.
        /// </summary>
        public void Press(Keys key, int after = 20)
        {
            Keyboard.SetKey(key, true);
            game.Tick();
            Keyboard.SetKey(key, false);
            Frames(after);
        }

        public void Hold(Keys key, int frames)
        {
            Keyboard.SetKey(key, true);
            Frames(frames);
            Keyboard.SetKey(key, false);
        }

        /// <summary>
        /// Play on the title, then the curtain transition into the overworld.
        /// </summary>
        public void Start()
        {
            Press(Keys.X, 120);
        }

        /// <summary>
        /// Writes the level of that number from the body's elements and loads it, as the
        /// transition does when a pad is taken.
        /// </summary>
        public void Level(int number, string body)
        {
            if (GameState.levels.Count == 0)
                GameState.loadlevellist();
            File.WriteAllText(Path.Combine("Levels", GameState.levels[number] + ".xml"), "<level>" + body + "</level>");
            GameState.currentlevel = number;
            GameState.load(GameState.levels[number] + ".xml");
            Game1.scene = 1;
            Frames(2);
        }

        /// <summary>
        /// A row of walls along X at z 0.
        /// </summary>
        public static string Row(int from, int to, int y = 0, int z = 0)
        {
            string walls = "";
            for (int x = from; x <= to; x += 2)
                walls += "<wall x='" + x + "' y='" + y + "' z='" + z + "' />";
            return walls;
        }

        public static Player player
        {
            get { return (Player)GameState.player; }
        }

        public static T Find<T>() where T : PhysObj
        {
            return GameState.objects.OfType<T>().FirstOrDefault();
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }
    }
}
