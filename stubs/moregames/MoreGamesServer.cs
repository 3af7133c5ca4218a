// Stand-in for the more-games config server that Moregames.cs downloads from: a small HTTP server
// on 127.0.0.1 that answers each GET with the file named by the last part of the path (or that
// name plus ".png") from the files folder beside it. With http_proxy pointing here, the game's
// fixed URL reaches it unchanged.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class MoreGamesServer
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        start(port, Path.Combine(AppContext.BaseDirectory, "files"));
        Console.WriteLine("More-games server: export http_proxy=http://127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    // Port 0 takes a free one; the listener tells which.
    public static TcpListener start(int port, string folder)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => answer(client, folder));
            }
        });
        return listener;
    }

    static void answer(TcpClient client, string folder)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream);
            string target = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string file = Path.Combine(folder, Path.GetFileName(new Uri(new Uri("http://localhost/"), target).AbsolutePath));
            if (!File.Exists(file))
            {
                file += ".png";
            }
            byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            string head = "HTTP/1.1 " + (File.Exists(file) ? "200 OK" : "404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }
    }
}
