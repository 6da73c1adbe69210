// A plain stand-in for the Unity engine's legacy Network, not the engine: host and clients in
// separate processes over TCP, one text line a message. What arrives is handled on the host's
// main thread when it calls Network.Dispatch at the start of a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public enum RPCMode { All }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute { }

	public struct NetworkPlayer
	{
		internal readonly int id;
		public readonly string ipAddress;

		internal NetworkPlayer(int id, string ipAddress) { this.id = id; this.ipAddress = ipAddress; }

		public override string ToString() => id.ToString();
	}

	public class NetworkView
	{
		/// <summary>Runs the [RPC] method of that name here at once and on every other peer.</summary>
		public void RPC(string name, RPCMode mode)
		{
			// Takes no arguments, and Call runs the named [RPC] method on every live script,
			// unlike Unity, whose RPC also passes arguments and reaches only scripts on the view's
			// own game object.
			Network.Send("rpc " + name, null);
			Network.Call(name);
		}
	}

	public static class Network
	{
		internal class Peer
		{
			public TcpClient tcp;
			public StreamWriter writer;
			public NetworkPlayer player;
			public Stopwatch clock;
			public int ping;

			public void Write(string line)
			{
				try
				{
					writer ??= new StreamWriter(tcp.GetStream()) { AutoFlush = true };
					writer.WriteLine(line);
				}
				catch (Exception) { }
			}
		}

		private static readonly ConcurrentQueue<Action> arrived = new ConcurrentQueue<Action>();
		private static readonly List<Peer> peers = new List<Peer>();
		private static readonly string address = LocalAddress();
		private static TcpListener listener;
		private static int session, ownId, lastId, maxConnections;

		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer => peerType == NetworkPeerType.Server;
		public static bool isClient => peerType == NetworkPeerType.Client;
		public static NetworkPlayer player => new NetworkPlayer(ownId, address);

		public static NetworkPlayer[] connections
		{
			get { lock (peers) return peers.Select(p => p.player).ToArray(); }
		}

		/// <summary>The round trip measured when that peer connected; 0 for the local player.</summary>
		public static int GetLastPing(NetworkPlayer player)
		{
			lock (peers) return peers.FirstOrDefault(p => p.player.id == player.id)?.ping ?? 0;
		}

		/// <summary>
		/// The useNat argument is ignored, and nothing is returned or sent on success, unlike
		/// Unity, which can use NAT punchthrough, returns a NetworkConnectionError and sends
		/// OnServerInitialized.
		/// </summary>
		public static void InitializeServer(int connections, int listenPort, bool useNat)
		{
			TcpListener server = new TcpListener(IPAddress.Any, listenPort);
			try { server.Start(); }
			catch (SocketException) { return; }
			listener = server;
			peerType = NetworkPeerType.Server;
			ownId = lastId = 0;
			maxConnections = connections;
			int current = ++session;
			Start(() =>
			{
				while (true)
				{
					Peer peer = new Peer { tcp = server.AcceptTcpClient(), clock = Stopwatch.StartNew() };
					peer.Write("ping");
					Start(() => Read(peer, current));
				}
			});
		}

		public static void Connect(string IP, int remotePort)
		{
			peerType = NetworkPeerType.Connecting;
			int current = ++session;
			Start(() =>
			{
				Peer server = new Peer { tcp = new TcpClient(), player = new NetworkPlayer(0, IP) };
				// A failed connect only ends in Lost, which sets Disconnected, unlike Unity, which
				// sends OnFailedToConnect.
				try { server.tcp.Connect(IP, remotePort); }
				catch (Exception) { }
				Read(server, current);
			});
		}

		/// <summary>Sends OnDisconnectedFromServer while isServer or isClient still tells the role that is left.</summary>
		public static void Disconnect()
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			session++;
			listener?.Stop();
			listener = null;
			lock (peers)
			{
				foreach (Peer peer in peers) peer.tcp.Close();
				peers.Clear();
			}
			if (isServer || isClient) Broadcast("OnDisconnectedFromServer");
			peerType = NetworkPeerType.Disconnected;
		}

		/// <summary>Handles on the calling thread what has arrived from the network; the host calls it each frame before OnGUI.</summary>
		public static void Dispatch()
		{
			while (arrived.TryDequeue(out Action action)) action();
		}

		internal static void Send(string line, Peer except)
		{
			lock (peers) foreach (Peer peer in peers) if (peer != except) peer.Write(line);
		}

		internal static void Call(string name)
		{
			foreach (MonoBehaviour script in MonoBehaviour.live.ToArray())
			{
				MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null && method.IsDefined(typeof(RPCAttribute), false)) method.Invoke(script, null);
			}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour script in MonoBehaviour.live.ToArray()) script.SendMessage(message);
		}

		private static void Read(Peer peer, int current)
		{
			try
			{
				StreamReader reader = new StreamReader(peer.tcp.GetStream());
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] word = line.Split(' ');
					if (word[0] == "ping") peer.Write("pong");
					else if (word[0] == "pong" && !Join(peer, current)) break;
					else if (word[0] == "welcome") Arrive(current, () => Connected(peer, int.Parse(word[1])));
					else if (word[0] == "rpc") Arrive(current, () => { if (isServer) Send(line, peer); Call(word[1]); });
				}
			}
			catch (Exception) { }
			peer.tcp.Close();
			Arrive(current, () => Lost(peer));
		}

		/// <summary>The host takes a peer that answered its ping, while there is room.</summary>
		private static bool Join(Peer peer, int current)
		{
			peer.ping = (int)peer.clock.ElapsedMilliseconds;
			lock (peers)
			{
				if (current != session || peers.Count >= maxConnections) return false;
				peer.player = new NetworkPlayer(++lastId, ((IPEndPoint)peer.tcp.Client.RemoteEndPoint).Address.ToString());
				// No OnPlayerConnected is sent to the host's scripts here, unlike Unity.
				peers.Add(peer);
				peer.Write("welcome " + peer.player);
			}
			return true;
		}

		private static void Connected(Peer server, int id)
		{
			ownId = id;
			lock (peers) peers.Add(server);
			peerType = NetworkPeerType.Client;
			Broadcast("OnConnectedToServer");
		}

		private static void Lost(Peer peer)
		{
			lock (peers) peers.Remove(peer);
			if (isClient) Disconnect();
			else if (!isServer) peerType = NetworkPeerType.Disconnected;
		}

		private static void Arrive(int current, Action action)
		{
			arrived.Enqueue(() => { if (current == session) action(); });
		}

		private static void Start(ThreadStart work)
		{
			new Thread(() => { try { work(); } catch (Exception) { } }) { IsBackground = true }.Start();
		}

		private static string LocalAddress()
		{
			try
			{
				return Dns.GetHostAddresses(Dns.GetHostName())
					.First(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a)).ToString();
			}
			catch (Exception) { return IPAddress.Loopback.ToString(); }
		}
	}
}
