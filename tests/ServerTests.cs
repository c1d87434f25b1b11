/*
 * Tests login and score upload against a GameServer.Server running in process. Serve routes every
 * WebRequest through WebRequest.DefaultWebProxy, pointing it either at the live server or at a
 * closed port. Each test has to call Serve before the game makes any request, and it reads the
 * outcome from Game1.online, Game1.uid, Title.sysmes and the submissions.txt file in the test
 * folder.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Six_Sided_Sanctuary.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// Starts the server stand-in on a free port and points the game's web requests at it, as
        /// the http_proxy setting does for the program; unserved, they go to a port where no
        /// server listens.
        /// </summary>
        static void Serve(string folder, bool served)
        {
            if (!served)
            {
                // Binding to port 0 lets the system pick a free port. The listener is stopped
                // right away, so the proxy names a port where connections are refused.
                System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                closed.Start();
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)closed.LocalEndpoint).Port);
                closed.Stop();
                return;
            }
            // The server reads accounts.txt from the folder it is given, so the copy from the
            // build output is made first, overwriting any earlier copy.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.txt"), Path.Combine(folder, "accounts.txt"), true);
            // Port 0 lets the server pick its own port, which is why the proxy reads server.Port
            // afterwards rather than using a fixed number.
            GameServer.Server server = new GameServer.Server(folder, 0);
            // A background thread does not keep the test process alive once the tests finish.
            new Thread(server.Run) { IsBackground = true }.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Port);
        }

        [Theory]
        [InlineData("secret", true, true, "Logged in correctly")]
        [InlineData("wrong", true, false, "Could not login")]
        [InlineData("secret", false, false, "Could not login")]
        public void StartingWithAUserAndPasswordLogsInOrSaysItCouldNot(string password, bool served, bool online, string message)
        {
            Play play = new Play();
            Serve(play.folder, served);
            // The game runs its own loop here; it is ended once it has started.
            Timer stop = new Timer(_ => Game1.game.Exit(), null, 3000, Timeout.Infinite);
            // Program.Main is non-public, so reflection is used to call it with a user name and
            // password as its two arguments.
            typeof(Game1).Assembly.GetType("Six_Sided_Sanctuary.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new[] { "player", password } });
            stop.Dispose();
            Assert.Equal(online, Game1.online);
            Assert.Equal(message, Title.sysmes);
            Assert.Equal(online ? 1 : 0, Game1.uid);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LoggedInABetterScoreIsSentToTheServerOrKeptHereWhenItCannotBeReached(bool served)
        {
            Play play = new Play();
            Serve(play.folder, served);
            // The flags are set directly to mark the player as logged in as uid 1, without going
            // through a login.
            Game1.online = true;
            Game1.uid = 1;
            play.Level(2, "<start x='0' y='2' z='0' /><wall x='0' y='0' z='0' /><finish x='2' y='0' z='0' />");
            play.Press(Keys.Right, 40);
            // The submission file is written only when the server is reachable. Whether or not it
            // is reached, the local best score of 1 is still kept.
            Assert.Equal(served, File.Exists(Path.Combine(play.folder, "submissions.txt")));
            if (served)
                Assert.Equal("uid 1 level panels score 1" + Environment.NewLine, File.ReadAllText(Path.Combine(play.folder, "submissions.txt")));
            Assert.Equal(1, GameState.scores[1]);
            Assert.Equal(17, GameState.currentlevel);
        }
    }
}
