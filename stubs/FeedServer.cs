// Stand-in for the footer's feed server (the game's web host, which cannot be had). Not that
// server: a tiny HTTP server on 127.0.0.1 that answers any request, proxied or direct, with a
// sample feed in the shape Footer reads: {"data":[{"text":...,"link":...}, ...]}.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class FeedServer : IDisposable
{
    /// <summary>The body every request gets.</summary>
    public string feed = JsonSerializer.Serialize(new
    {
        data = new[]
        {
            new { text = "New high scores this week: can you beat them?", link = "https://games.example/scores" },
            new { text = "Tip: dragons swerve to the sides, so aim ahead of them.", link = "http://games.example/tips" },
            new { text = "The game has a new look. Tell us what you think!", link = "https://games.example/news" },
        }
    });
    public int port { get; private set; }

    readonly TcpListener listener;
    readonly CancellationTokenSource stop = new CancellationTokenSource();

    /// <summary>Port 0 takes a free one: read port after Start.</summary>
    public FeedServer(int port = 0) => listener = new TcpListener(IPAddress.Loopback, port);

    public FeedServer Start()
    {
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(async () =>
        {
            while (!stop.IsCancellationRequested)
            {
                try { TcpClient client = await listener.AcceptTcpClientAsync(stop.Token); _ = Task.Run(() => Answer(client)); }
                catch (Exception) { if (stop.IsCancellationRequested) return; }
            }
        });
        return this;
    }

    async Task Answer(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                var head = new StringBuilder();
                var buffer = new byte[4096];
                using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(stop.Token))
                {
                    timeout.CancelAfter(5000);
                    // The request head, up to its blank line, is read and left unused.
                    while (head.Length < 65536 && !head.ToString().Contains("\r\n\r\n"))
                    {
                        int n = await stream.ReadAsync(buffer, 0, buffer.Length, timeout.Token);
                        if (n == 0) break;
                        head.Append(Encoding.ASCII.GetString(buffer, 0, n));
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(feed ?? "");
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\n" +
                    "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(answer, 0, answer.Length);
                await stream.WriteAsync(body, 0, body.Length);
            }
            catch (Exception) { }
        }
    }

    public void Stop()
    {
        if (stop.IsCancellationRequested) return;
        stop.Cancel();
        listener.Stop();
    }

    public void Dispose() => Stop();
}
