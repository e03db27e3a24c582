// Stand-in for the game's web server: hosting on 127.0.0.1, reached as an HTTP proxy (absolute-form
// requests for any host), routing `/service/<name>.action` to Game and answering any .jpg/.png path
// with a blank picture. Its second port is the proxy for https:// calls: a CONNECT tunnel to TLS with
// a certificate for game-server.example, made for the run. Run as a process or in-process with Server.Start.
using System;
using System.Buffers;
using System.IO;
using System.IO.Pipelines;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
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

        // The TLS certificate, one for the process; the game's process trusts it as SSL_CERT_FILE.
        public static readonly X509Certificate2 Certificate = MakeCertificate();

        readonly WebApplication app;
        public int Port { get; }
        public int TlsPort { get; }

        Server(WebApplication app, int port, int tlsPort) { this.app = app; Port = port; TlsPort = tlsPort; }

        // port 0 (or tlsPort 0) picks a free one.
        public static Server Start(int port, Settings settings, int tlsPort = 0)
        {
            var game = new Game(settings ?? new Settings());
            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.WebHost.UseKestrelCore().ConfigureKestrel(o =>
            {
                o.Listen(IPAddress.Loopback, port);
                o.Listen(IPAddress.Loopback, tlsPort, tls =>
                {
                    tls.Use(Tunnel);
                    tls.UseHttps(Certificate);
                });
            });
            var app = builder.Build();
            app.Run(ctx => Handle(ctx, game));
            app.StartAsync().GetAwaiter().GetResult();
            int[] ports = app.Urls.Select(url => new Uri(url).Port).ToArray();
            return new Server(app, ports[0], ports[1]);
        }

        static X509Certificate2 MakeCertificate()
        {
            using RSA key = RSA.Create(2048);
            var request = new CertificateRequest("CN=game-server.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("game-server.example");
            request.CertificateExtensions.Add(names.Build());
            return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        }

        // The CONNECT request that opens an https:// call's tunnel: its head is answered and dropped,
        // and the TLS that follows carries the call.
        static async Task Tunnel(ConnectionContext connection, Func<Task> next)
        {
            PipeReader input = connection.Transport.Input;
            while (true)
            {
                ReadResult read = await input.ReadAsync();
                var reader = new SequenceReader<byte>(read.Buffer);
                if (reader.TryReadTo(out ReadOnlySequence<byte> _, "\r\n\r\n"u8))
                {
                    input.AdvanceTo(reader.Position);
                    break;
                }
                if (read.IsCompleted)
                    return;
                input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
            }
            await connection.Transport.Output.WriteAsync("HTTP/1.1 200 Connection established\r\n\r\n"u8.ToArray());
            await next();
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

        // dotnet GameServer.dll [--port N] [--tlsPort N] [--certFile PATH] [--pass 1] [--footballHamburgerMark 1]
        //   [--sharCopywritingMark 1] [--lotteryMark 1] [--seed N]; each also from the environment as
        //   GAMESERVER_<NAME> (e.g. GAMESERVER_SEED). certFile gets the TLS certificate (PEM).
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
            if (!string.IsNullOrEmpty(c["certFile"]))
                File.WriteAllText(c["certFile"], Certificate.ExportCertificatePem());
            var server = Start(c.GetValue<int>("port"), settings, c.GetValue<int>("tlsPort"));
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port + ", TLS proxy on " + server.TlsPort);
            server.app.WaitForShutdownAsync().GetAwaiter().GetResult();   // until SIGTERM or Ctrl+C
        }
    }
}
