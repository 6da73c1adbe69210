/*
 * Runs the lobby between two peers. This process's Program prints into a StringWriter, and a
 * second example process is fed commands on its standard input and read frame by frame from its
 * output. Each helper sends one command and returns the text of the frame it printed, so tests can
 * chain a frame straight into Click or Until. Network and Application state is static, so the
 * constructor and Dispose reset it around each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// This process's peer is set up and driven as the example does it; the other peer is a second
/// process of the example, driven by its commands.
/// </summary>
public class LobbyTests : IDisposable
{
	private readonly StringWriter printed = new StringWriter();
	private readonly Program local;
	private Process other;

	public LobbyTests()
	{
		// Frame stops the program once loadedLevel is 0 or more, so a level loaded by an earlier
		// test would end every frame here.
		Application.loadedLevel = -1;
		local = new Program(printed);
	}

	public void Dispose()
	{
		// Stops the listener and closes all peers, so the next test starts with no server or
		// client.
		Network.Disconnect();
		other?.Kill();
		other?.WaitForExit();
	}

	private string Local(string command)
	{
		// Cleared first so that the result holds only what this command printed.
		printed.GetStringBuilder().Clear();
		local.Run(command);
		return printed.ToString();
	}

	private string Other(string command)
	{
		// The first call only starts the process and reads the frame that Main prints before it
		// reads any input, so its command is dropped; every first call here passes an empty one.
		if (other == null)
		{
			other = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
				{ RedirectStandardInput = true, RedirectStandardOutput = true });
		}
		else other.StandardInput.WriteLine(command);
		StringBuilder frame = new StringBuilder();
		string line;
		while ((line = other.StandardOutput.ReadLine()) != null)
		{
			frame.Append(line + "\n");
			// "--" ends an ordinary frame; "level N loaded" is the other process's last line,
			// printed instead of "--" before it exits.
			if (line == "--" || line.StartsWith("level ")) break;
		}
		return frame.ToString();
	}

	/// <summary>
	/// Matching ") " plus the text keeps "Server" from matching a line ending in "Create Server".
	/// </summary>
	private static bool Shows(string frame, string text) => frame.Split('\n').Any(line => line.EndsWith(") " + text));

	/// <summary>Clicks the middle of the label with this text.</summary>
	private static string Click(Func<string, string> peer, string frame, string text)
	{
		string line = frame.Split('\n').First(l => l.StartsWith("label (") && l.EndsWith(") " + text));
		// For "label (412,300 200x45) Join to Server" the text after the first seven characters up
		// to ')' splits into 412, 300, 200 and 45, and the click goes to 512 322.
		float[] rect = line.Substring(7, line.IndexOf(')') - 7).Split(',', ' ', 'x').Select(float.Parse).ToArray();
		return peer("click " + (int)(rect[0] + rect[2] / 2) + " " + (int)(rect[1] + rect[3] / 2));
	}

	/// <summary>Runs frames until one shows the text.</summary>
	private static string Until(Func<string, string> peer, string text)
	{
		// Up to 100 empty frames, 50 ms apart, so about five seconds for network messages to be
		// dispatched.
		for (int i = 0; i < 100; i++, Thread.Sleep(50))
		{
			string frame = peer("");
			if (frame.Contains(text)) return frame;
		}
		throw new Exception("no frame shows " + text);
	}

	/// <summary>Join to Server, the host's address on this machine, Connect to Server.</summary>
	private static string Join(Func<string, string> peer)
	{
		Click(peer, peer(""), "Join to Server");
		// Run types the address and prints the frame after it, in which the Connect to Server
		// label is then looked up.
		Click(peer, peer("type 127.0.0.1"), "Connect to Server");
		return Until(peer, "Wait while server starting the game");
	}

	[Fact]
	public void HostShowsItsClientsAndStartsTheGameOnEveryPeer()
	{
		string frame = Click(Local, Local(""), "Create Server");
		Assert.True(Shows(frame, "Provide IP address to your friends") && Shows(frame, "Server"));
		// With no client yet, the table holds only the host: id 0, and ping 0 because GetLastPing
		// finds no peer for the local player.
		Assert.Contains("row Player ID | Player IP address | Ping\nrow 0 | " + Network.player.ipAddress + " | 0\n", frame);
		Join(Other);
		Assert.Contains("level 1 loaded", Click(Local, Until(Local, "row 1 | 127.0.0.1 | "), "Start Game"));
		Until(Other, "level 1 loaded");
	}

	[Fact]
	public void ClientJoinsAndLoadsTheSceneThatTheHostStarts()
	{
		Click(Other, Other(""), "Create Server");
		Assert.True(Shows(Join(Local), "Client"));
		Click(Other, Until(Other, "row 1 | 127.0.0.1"), "Start Game");
		Until(Local, "level 1 loaded");
	}

	[Fact]
	public void EmptyAddressLeavesThePlayerOnTheAddressScreen()
	{
		Click(Local, Local(""), "Join to Server");
		Click(Local, Local("type"), "Connect to Server");
		// "type" with nothing after it sets the typed text to "", so the connect fails and the
		// status label ends in Disconnected.
		string frame = Until(Local, ") Disconnected");
		Assert.True(Shows(frame, "Put server IP address here") && frame.Contains("field (") && Network.peerType == NetworkPeerType.Disconnected);
	}

	[Fact]
	public void BackOnTheFirstScreenLoadsTheMainMenu()
	{
		Assert.Contains("level 0 loaded", Click(Local, Local(""), "Back"));
	}

	[Fact]
	public void ClientDisconnectsToTheAddressScreenAndGoesBackToTheFirst()
	{
		Click(Other, Other(""), "Create Server");
		string frame = Click(Local, Join(Local), "Disconnect from Server");
		Assert.True(Shows(frame, "Put server IP address here") && Shows(frame, "Disconnected"));
		Click(Local, frame, "Connect to Server");
		frame = Click(Local, Until(Local, "Wait while server starting the game"), "Back");
		Assert.True(Shows(frame, "Create Server") && Network.peerType == NetworkPeerType.Disconnected);
	}

	[Fact]
	public void HostBackReturnsToTheFirstScreenAndDropsItsClients()
	{
		Click(Local, Local(""), "Create Server");
		Join(Other);
		Assert.True(Shows(Click(Local, Until(Local, "row 1 |"), "Back"), "Create Server"));
		Assert.True(Shows(Until(Other, "Put server IP address here"), "Disconnected"));
	}
}
