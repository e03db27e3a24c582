// Stand-in for the game's web server: hosting on 127.0.0.1, reached as an HTTP proxy (absolute-form
// requests for any host), routing `/service/<name>.action` to Game and answering any .jpg/.png path
// with a blank picture. Run as a process or in-process with Server.Start.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace GameServer
{
    // The server's switches (the user!applereview.action reply) and the lucky draw's seed.
    public class Settings
    {
        public int Pass, FootballHamburgerMark, SharCopywritingMark, LotteryMark;
        public int? Seed;
    }

    public sealed class Server
    {
        // A 1x1 white PNG.
        static readonly byte[] Blank = {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x00, 0x00, 0x00, 0x00, 0x3A, 0x7E, 0x9B,
            0x55, 0x00, 0x00, 0x00, 0x0A, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0xF8, 0x0F, 0x00, 0x01,
            0x01, 0x01, 0x00, 0xB1, 0x38, 0xF6, 0x14, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44, 0xAE,
            0x42, 0x60, 0x82 };

        readonly WebApplication app;
        public int Port { get; }

        Server(WebApplication app, int port) { this.app = app; Port = port; }

        // port 0 picks a free one.
        public static Server Start(int port, Settings settings)
        {
            var game = new Game(settings ?? new Settings());
            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.WebHost.UseKestrelCore().ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            var app = builder.Build();
            app.Run(ctx => Handle(ctx, game));
            app.StartAsync().GetAwaiter().GetResult();
            return new Server(app, new Uri(app.Urls.First()).Port);
        }

        public void Stop()
        {
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        static async Task Handle(HttpContext ctx, Game game)
        {
            string path = ctx.Request.Path.Value ?? "";
            if (path.EndsWith(".jpg") || path.EndsWith(".png"))
            {
                ctx.Response.ContentType = "image/png";
                await ctx.Response.Body.WriteAsync(Blank);
                return;
            }
            if (!path.StartsWith("/service/") || !path.EndsWith(".action"))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            string name = path.Substring(9, path.Length - 9 - 7);
            string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            string reply = game.Call(name, k => ctx.Request.Query[k].ToString(), body);
            if (reply == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(reply);
        }

        // dotnet GameServer.dll [--port N] [--pass 1] [--footballHamburgerMark 1] [--sharCopywritingMark 1]
        //   [--lotteryMark 1] [--seed N]; each also from the environment as GAMESERVER_<NAME> (e.g. GAMESERVER_SEED).
        public static void Main(string[] args)
        {
            var c = new ConfigurationBuilder().AddEnvironmentVariables("GAMESERVER_").AddCommandLine(args).Build();
            var settings = new Settings
            {
                Pass = c.GetValue<int>("pass"),
                FootballHamburgerMark = c.GetValue<int>("footballHamburgerMark"),
                SharCopywritingMark = c.GetValue<int>("sharCopywritingMark"),
                LotteryMark = c.GetValue<int>("lotteryMark"),
                Seed = c.GetValue<int?>("seed"),
            };
            var server = Start(c.GetValue<int>("port"), settings);
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
            server.app.WaitForShutdownAsync().GetAwaiter().GetResult();   // until SIGTERM or Ctrl+C
        }
    }
}
