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
            // Login is tried only when both a name and a password are given; otherwise the game
            // starts offline.
            if (args.Length >= 2)
            {
                string resp = "";
                // The name and password go in the body of a POST, not in the address; a server
                // that cannot be reached counts as a failed login.
                try
                {
                    using (System.Net.WebClient client = new System.Net.WebClient())
                        resp = System.Text.Encoding.UTF8.GetString(client.UploadValues("http://games.example/gamelog.php", new System.Collections.Specialized.NameValueCollection { { "u", args[0] }, { "p", args[1] } }));
                }
                catch (System.Net.WebException)
                {
                    resp = "Failure";
                }
                // Any reply other than "Failure" must be a whole number and is taken as the user
                // id. int.Parse throws on anything else.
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

            // The game starts whether or not the login worked.
            Editor form = new Editor();
            Game1 game = new Game1(form.getDrawSurface(), false);
            game.Run();
        }
    }
}
