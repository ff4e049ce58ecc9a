// A small local replacement for the online form (a server that can't be had here): it takes the
// form's url-encoded POST, prints each response's fields and appends them, one line a response,
// to a file.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public sealed class FormServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _file;

    public FormServer(int port, string file)
    {
        _file = file;
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        _listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            if (context.Request.HttpMethod == "POST")
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string fields = string.Join("&", body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => pair.Split('=', 2)).Select(kv => Uri.UnescapeDataString(kv[0].Replace('+', ' ')) + "=" + Uri.UnescapeDataString(kv.Length > 1 ? kv[1].Replace('+', ' ') : "")));
                lock (_file) File.AppendAllText(_file, fields + Environment.NewLine);
                Console.WriteLine("response: " + fields);
            }
            context.Response.StatusCode = context.Request.HttpMethod == "POST" ? 200 : 405;
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        _listener.Close();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        string file = args.Length > 1 ? args[1] : "responses.txt";
        using var server = new FormServer(port, Path.GetFullPath(file));
        Console.WriteLine($"Form replacement on http://127.0.0.1:{port}/, recording to {file}");
        Task.Delay(-1).Wait();
    }
}
