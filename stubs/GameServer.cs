// Stand-in for the game server: an HTTP server on loopback. Start: dotnet run --project stubs [PORT]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public static class GameServer
{
    public static HttpListener Start(int port)
    {
        HttpListener listener = new();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(async () => {
            while (true)
                Answer(await listener.GetContextAsync());
        });
        return listener;
    }

    static void Answer(HttpListenerContext context)
    {
        var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string email = form["email"] ?? "", password = form["password"] ?? "";
        string reply = !email.Contains('@') ? "Invalid email" : password == "" ? "Password is required" : "ok";
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
        context.Response.Close();
    }

    static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("Game server started");
        Task.Delay(-1).Wait();
    }
}
