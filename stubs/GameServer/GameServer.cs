// Stand-in for the game's web server (gamelog.php on games.example and scores.example, highscore.php
// on highscores.example), which cannot be had. It is a plain replacement, not a rebuild: it listens
// on 127.0.0.1 as the target of the http_proxy setting, answers logins posted as a form from
// accounts.txt beside it (one "user password uid" a line) and records each high-score submission in
// submissions.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public class Server
    {
        private readonly TcpListener listener;
        private readonly string folder;

        public Server(string folder, int port)
        {
            this.folder = folder;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public static void Main(string[] args)
        {
            Server server = new Server(AppDomain.CurrentDomain.BaseDirectory, args.Length > 0 ? int.Parse(args[0]) : 8642);
            Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/");
            server.Run();
        }

        public void Run()
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    string host = "";
                    int length = 0;
                    for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                    {
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                            host = line.Substring(5).Trim();
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(line.Substring(15).Trim());
                    }
                    char[] form = new char[length];
                    reader.ReadBlock(form, 0, length);
                    string body = "Not found";
                    int status = 404;
                    if (request.Length >= 2)
                    {
                        // Through a proxy the target is the whole URL; sent directly it is a path.
                        Uri url = request[1].StartsWith("/") ? new Uri("http://" + host + request[1]) : new Uri(request[1]);
                        string answer = Answer(url, new string(form));
                        if (answer != null)
                        {
                            body = answer;
                            status = 200;
                        }
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: text/plain\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] headbytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headbytes, 0, headbytes.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// The reply to one request, or null for a page the server does not have. A login takes
        /// its name and password from the posted form alone.
        /// </summary>
        public string Answer(Uri url, string form)
        {
            Dictionary<string, string> query = Fields(url.Query.TrimStart('?'));
            Dictionary<string, string> login = Fields(form);
            if (url.AbsolutePath == "/gamelog.php")
            {
                foreach (string line in File.ReadAllLines(Path.Combine(folder, "accounts.txt")))
                {
                    string[] account = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (account.Length == 3 && account[0] == login["u"] && account[1] == login["p"])
                        return account[2];
                }
                return "Failure";
            }
            if (url.AbsolutePath == "/highscore.php" && query["mode"] == "submit")
            {
                string record = "uid " + query["name"] + " level " + query["level"] + " score " + query["score"];
                Console.WriteLine("Submitted: " + record);
                File.AppendAllText(Path.Combine(folder, "submissions.txt"), record + Environment.NewLine);
                return "Recorded " + record;
            }
            return null;
        }

        static Dictionary<string, string> Fields(string text)
        {
            Dictionary<string, string> fields = new Dictionary<string, string> { { "u", null }, { "p", null }, { "mode", null }, { "name", null }, { "level", null }, { "score", null } };
            foreach (string pair in text.Split('&'))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                if (kv.Length == 2)
                    fields[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1].Replace('+', ' '));
            }
            return fields;
        }
    }
}
