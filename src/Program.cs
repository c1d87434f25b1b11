using System;
using System.Windows.Forms;

namespace Six_Sided_Sanctuary
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length >= 2)
            {
                string resp = "";
                resp = new System.Net.WebClient().DownloadString("http://games.example/gamelog.php?u=" + Uri.EscapeDataString(args[0]) + "&p=" + Uri.EscapeDataString(args[1]));
                if (resp != "Failure")
                {
                    Game1.online = true;
                    Game1.username = args[0];
                    Game1.uid = int.Parse(resp);
                    Title.sysmes = "Logged in correctly";
                }
                else
                {
                    Title.sysmes = "Could not login";
                }
            }

            Editor form = new Editor();
            Game1 game = new Game1(form.getDrawSurface(), false);
            game.Run();
        }
    }
}
