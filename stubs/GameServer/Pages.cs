// Stand-in game server (not the game's real server): the web pages of its own that the client's browser windows show (the store, the help report), served over HTTP on the game port.
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    internal partial class Session
    {
        private static readonly Dictionary<string, string> Pages = new Dictionary<string, string>
        {
            ["/store"] = "<html><head><title>Store</title></head><body><h1>Store</h1><p>Gems: <span id=\"gems\">0</span></p><ul id=\"items\"></ul></body></html>",
            ["/helpreport"] = "<html><head><title>Help report</title></head><body><h1>Help report</h1><textarea id=\"report\"></textarea></body></html>"
        };

        private string PageAddress(string page)
        {
            return "http://127.0.0.1:" + server.Port + "/" + page;
        }

        // A connection that starts with an HTTP GET is a browser asking for a page: answered, then closed. False for the
        // client's links, whose first bytes are a frame's length.
        private bool ServedPage()
        {
            byte[] start = new byte[4];
            if (tcp.Client.Receive(start, SocketFlags.Peek) < start.Length || Encoding.ASCII.GetString(start) != "GET ")
            {
                return false;
            }
            link = "http";
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true))
            {
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                string path = request.Length > 1 ? request[1] : "";
                bool found = Pages.TryGetValue(path, out string page);
                byte[] body = Encoding.UTF8.GetBytes(found ? page : "Not found");
                string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                stream.Write(body);
                Log("GET " + path + (found ? "" : " (not found)"));
            }
            return true;
        }
    }
}
