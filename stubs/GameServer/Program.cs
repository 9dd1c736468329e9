// Stand-in for the game's multiplayer server: pairs players two by two over TCP on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>One connected client: its socket, its writer (guarded by its own lock) and its pair.</summary>
class Client
{
	public TcpClient Tcp;
	public StreamWriter Writer;
	public readonly object WriteLock = new object();
	public string Name = "";
	public bool Greeted;
	public Pair Pair;

	/// <summary>Sends one line; a failed write is ignored, the reader notices the broken socket.</summary>
	public void Send(string line)
	{
		lock (WriteLock)
		{
			try
			{
				Writer.Write(line + "\n");
				Writer.Flush();
			}
			catch (Exception)
			{
			}
		}
	}
}

/// <summary>Two paired clients; the pair lasts until one of them leaves.</summary>
class Pair
{
	public Client A;
	public Client B;
	public bool Active = true;

	public Client Other(Client c)
	{
		return c == A ? B : A;
	}
}

static class Program
{
	const int StartSeconds = 80;
	static readonly object Gate = new object();
	static readonly List<Client> Waiting = new List<Client>();
	static readonly object LogLock = new object();
	static string serverVersion = "1.0";

	static void Main(string[] args)
	{
		int port = 9933;
		if (args.Length > 0 && !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: GameServer [port] [version]");
			Environment.Exit(2);
		}
		if (args.Length > 1)
		{
			serverVersion = args[1];
		}
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Log("listening on " + listener.LocalEndpoint + ", version " + serverVersion);
		while (true)
		{
			TcpClient tcp = listener.AcceptTcpClient();
			Task.Run(() => HandleClientAsync(tcp));
		}
	}

	static void Log(string message)
	{
		lock (LogLock)
		{
			Console.Out.WriteLine(message);
			Console.Out.Flush();
		}
	}

	/// <summary>Reads lines from one client until it disconnects, then cleans up after it.</summary>
	static async Task HandleClientAsync(TcpClient tcp)
	{
		Client client = new Client();
		client.Tcp = tcp;
		UTF8Encoding utf8 = new UTF8Encoding(false);
		try
		{
			NetworkStream stream = tcp.GetStream();
			client.Writer = new StreamWriter(stream, utf8);
			StreamReader reader = new StreamReader(stream, utf8);
			while (true)
			{
				string line = await reader.ReadLineAsync();
				if (line == null || !HandleLine(client, line.TrimEnd('\r')))
				{
					break;
				}
			}
		}
		catch (Exception)
		{
		}
		Disconnect(client);
	}

	/// <summary>Handles one line; returns false when the connection must be closed.</summary>
	static bool HandleLine(Client client, string line)
	{
		string[] fields = line.Split('\t');
		string command = fields[0];
		if (command == "HELLO" && !client.Greeted)
		{
			string version = fields.Length > 1 ? fields[1] : "";
			if (version != serverVersion)
			{
				Log("refused version " + version);
				client.Send("VERSION");
				return false;
			}
			client.Greeted = true;
			client.Name = fields.Length > 2 ? fields[2] : "";
			Log("hello from " + client.Name);
			lock (Gate)
			{
				client.Send("WAIT");
				Waiting.Add(client);
				if (Waiting.Count >= 2)
				{
					Pair pair = new Pair();
					pair.A = Waiting[0];
					pair.B = Waiting[1];
					Waiting.RemoveRange(0, 2);
					pair.A.Pair = pair;
					pair.B.Pair = pair;
					pair.A.Send("PAIRED\t" + pair.A.Name + "\t" + pair.B.Name);
					pair.B.Send("PAIRED\t" + pair.B.Name + "\t" + pair.A.Name);
					Log("paired " + pair.A.Name + " with " + pair.B.Name);
					Task.Run(() => CountDownAsync(pair));
				}
			}
		}
		else if (command == "MOVE" || command == "CLEAR" || command == "READY")
		{
			lock (Gate)
			{
				Pair pair = client.Pair;
				if (pair != null && pair.Active)
				{
					pair.Other(client).Send(line);
				}
			}
		}
		return true;
	}

	/// <summary>Sends TIME 80 down to TIME 0 to both players, one a second, while the pair lasts.</summary>
	static async Task CountDownAsync(Pair pair)
	{
		for (int seconds = StartSeconds; seconds >= 0; seconds--)
		{
			lock (Gate)
			{
				if (!pair.Active)
				{
					return;
				}
				pair.A.Send("TIME\t" + seconds);
				pair.B.Send("TIME\t" + seconds);
			}
			if (seconds > 0)
			{
				await Task.Delay(1000);
			}
		}
	}

	/// <summary>Removes a closed client from the queue or ends its pair, telling the other player.</summary>
	static void Disconnect(Client client)
	{
		lock (Gate)
		{
			Waiting.Remove(client);
			Pair pair = client.Pair;
			if (pair != null && pair.Active)
			{
				pair.Active = false;
				pair.Other(client).Send("LEFT");
			}
			client.Pair = null;
		}
		if (client.Greeted)
		{
			Log("left " + client.Name);
		}
		lock (client.WriteLock)
		{
			client.Tcp.Close();
		}
	}
}
