// Runs the game in this process through the host example's commands: a fresh engine, fresh game
// singletons and a stand-in game server of its own, reached through http_proxy and https_proxy as the host is.
using System;
using System.IO;
using DataModels;
using Interface;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Phone : IDisposable
{
	static bool registered;
	// The server's TLS certificate, which the phone trusts.
	static readonly string certFile = Path.Combine(AppContext.BaseDirectory, "game-server.pem");
	static Phone() => File.WriteAllText(certFile, GameServer.Server.Certificate.ExportCertificatePem());
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	int read;
	public readonly GameServer.Server Server;

	public Phone(GameServer.Settings settings = null)
	{
		Host.Reset();
		CurrentUserObject.instance.userObj = null;
		CurrentUserObject.instance.userInfoObj = null;
		CurrentUserObject.instance.maskObj = new MaskObject();
		HintMessageObject.Destroy();
		HintMessageObject.instance.DataLoaded = false;
		LoadingSequencerObject.instance.seneName = string.Empty;
		TORMENEX_Football_Interface.current_token = string.Empty;
		Environment.SetEnvironmentVariable("SSL_CERT_FILE", certFile);
		Server = GameServer.Server.Start(0, settings ?? new GameServer.Settings());
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Port);
		Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + Server.TlsPort);
		Console.SetOut(output);
		if (!registered)
			Scenes.Register();
		registered = true;
	}

	// Opens a scene as the engine does at launch; returns the log it wrote.
	public string Start(string scene = "Loading")
	{
		Host.LoadFirstScene(scene);
		return Log();
	}

	// Types the commands into the host, one frame after each; returns the log they wrote.
	public string Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
		return Log();
	}

	string Log()
	{
		string all = output.ToString();
		string news = all.Substring(read);
		read = all.Length;
		return news;
	}

	// The phone's network goes down (every call to the server refused) or comes back.
	public void Network(bool up)
	{
		Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + (up ? Server.TlsPort : 1));
	}

	public static GameObject Find(string name)
	{
		return Program.Find(name);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Server.Stop();
	}
}
