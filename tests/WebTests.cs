/*
 * Launches the example and the web services as separate dotnet processes, feeds the game a command
 * script on standard input and asserts on what each prints. The http_proxy variable decides where
 * the game's web requests go: to a running server on a free local port, or to a port nothing
 * listens on.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Runs the example and the web services stand-in as a user does, each in a process of its own.
public class WebTests
{
	static readonly string bin = Path.GetDirectoryName(typeof(WebTests).Assembly.Location);

	/// <summary>
	/// Output and input are redirected so tests can script the game and read its log; without a
	/// directory the process runs in the test binaries folder.
	/// </summary>
	static Process Launch(string dll, string args, string proxy, string directory = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(bin, dll) + " " + args)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
			WorkingDirectory = directory ?? bin,
		};
		info.Environment["http_proxy"] = proxy;
		return Process.Start(info);
	}

	/// <summary>
	/// Closing input marks the end of the script, and all output is read before WaitForExit so a
	/// full pipe cannot stall the child.
	/// </summary>
	internal static string RunGame(string scene, string proxy, string script, string directory = null)
	{
		using (Process game = Launch("example.dll", scene, proxy, directory))
		{
			game.StandardInput.Write(script);
			game.StandardInput.Close();
			string output = game.StandardOutput.ReadToEnd();
			game.WaitForExit();
			return output;
		}
	}

	static int FreePort()
	{
		// Port 0 makes the system choose an unused port, which is released again before being
		// returned.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static bool Listening(string url)
	{
		try
		{
			using (TcpClient c = new TcpClient("127.0.0.1", new Uri(url).Port)) return true;
		}
		catch (SocketException)
		{
			return false;
		}
	}

	// Starts the stand-in, runs the game through it and returns what each printed.
	static string[] WithServer(string scene, string script)
	{
		// Polls up to 100 times at 100 ms, about ten seconds, for the server to accept
		// connections.
		string url = "http://127.0.0.1:" + FreePort();
		using (Process server = Launch("WebServices.dll", "--urls " + url, ""))
		{
			try
			{
				for (int i = 0; i < 100 && !Listening(url); i++) Thread.Sleep(100);
				string game = RunGame(scene, url, script);
				// Gives the server a moment before it is killed and its printed output is read.
				Thread.Sleep(200);
				server.Kill();
				return new[] { game, server.StandardOutput.ReadToEnd() };
			}
			finally
			{
				// Reached with the server still running only if something above threw.
				if (!server.HasExited) server.Kill();
			}
		}
	}

	[Fact]
	public void TheSiteLockRefusesAndTheGameIsRedirected()
	{
		string[] output = WithServer("Start", "wait 5\nshow\n");
		Assert.Contains("site registered: http://localhost/index.html", output[1]);
		Assert.Contains("OpenURL http://www.gamestudio.example/play/", output[0]);
		Assert.Contains("ExternalEval window.document.location.href ='http://www.gamestudio.example/play/';", output[0]);
		Assert.Contains("label \"loading\"", output[0]);
		Assert.DoesNotContain("scene Intro", output[0]);
	}

	[Fact]
	public void WithNoServerTheGameGoesToTheStudioPage()
	{
		// Nothing listens on the freed port, so every request from the game fails.
		string output = RunGame("Start", "http://127.0.0.1:" + FreePort(), "wait 5\n");
		Assert.Contains("OpenURL http://www.gamestudio.example/", output);
		Assert.Contains("ExternalEval document.location.replace('http://www.gamestudio.example/');", output);
		Assert.DoesNotContain("scene Intro", output);
	}

	[Fact]
	public void TheStatsUpdateCarriesTheCountersOfPlay()
	{
		string[] output = WithServer("GameScene", "wait 1\ntap space\nwait 31\n");
		Assert.Contains("/insert.php stored: rand_session_id=", output[1]);
		// After one second plus 31 more, the reported play time may be 30 or 31 seconds.
		Assert.Matches("/update.php stored: .* tutorial_started=1 .* jumps=1 .* seconds_played=3[01]", output[1]);
	}
}
