/*
 * Keeps one TCP link to the multiplayer server, speaking a tab-separated line protocol. A
 * background thread connects, sends the HELLO line and queues every line it reads, tagged with the
 * link number it belongs to. Update drains that queue on the main thread and passes only lines of
 * the current link to Handle, which dispatches on the first field. Every Disconnect raises the
 * link counter, so late lines from old threads are dropped, and a connection that completes after
 * a disconnect is closed at once. The lock on received guards client, writer and link.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

// The link to the multiplayer server. Reading happens off the main thread; Update hands what arrived
// to the game on the main thread.
public class ConnectionScreen : MonoBehaviour
{
	public Ui_Manager ui_Manager;
	public MultiplayerController multiplayerController;
	public string host = "127.0.0.1";
	public int port = 9933;
	public string version = "1.0";

	readonly ConcurrentQueue<(int link, string line)> received = new ConcurrentQueue<(int, string)>();
	TcpClient client;
	StreamWriter writer;
	int link;

	public void Connect()
	{
		Disconnect();
		// Disconnect has already raised link, so this thread gets a fresh tag; e.g. link 4 becomes
		// 5, and only lines tagged 5 are handled.
		int thisLink = link;
		string userName = ui_Manager.multiplayerConnect_Gui.userNameInput.text.Trim();
		string hello = "HELLO\t" + version + "\t" + (userName == string.Empty ? "Player" : userName);
		new Thread(() => Run(thisLink, hello)) { IsBackground = true }.Start();
	}

	void Run(int thisLink, string hello)
	{
		TcpClient tcp = new TcpClient();
		try
		{
			tcp.Connect(host, port);
			StreamWriter streamWriter = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
			lock (received)
			{
				// A Disconnect or a newer Connect ran while this one was connecting, so the socket
				// is closed without ever becoming current.
				if (thisLink != link)
				{
					tcp.Close();
					return;
				}
				client = tcp;
				writer = streamWriter;
				writer.WriteLine(hello);
			}
			StreamReader reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
			string line;
			while ((line = reader.ReadLine()) != null)
				received.Enqueue((thisLink, line));
			received.Enqueue((thisLink, "CLOSED"));
		}
		catch (SocketException e) when (client != tcp)
		{
			// Only failures before the socket became current are reported here; a refused
			// connection gives DOWN and any other socket error gives ERROR.
			received.Enqueue((thisLink, e.SocketErrorCode == SocketError.ConnectionRefused ? "DOWN" : "ERROR"));
		}
		catch (Exception)
		{
			received.Enqueue((thisLink, "CLOSED"));
		}
	}

	public void Send(string line)
	{
		lock (received)
		{
			try
			{
				writer?.WriteLine(line);
			}
			catch (IOException)
			{
			}
		}
	}

	public void Abort()
	{
		Disconnect();
	}

	public void Disconnect()
	{
		lock (received)
		{
			link++;
			client?.Close();
			client = null;
			writer = null;
		}
	}

	void Update()
	{
		while (received.TryDequeue(out (int link, string line) message))
		{
			if (message.link == link)
				Handle(message.line.Split('\t'));
		}
	}

	void Handle(string[] fields)
	{
		switch (fields[0])
		{
			case "PAIRED":
				ui_Manager.OpenMultiplayerSetupArmy(fields[1], fields[2]);
				ui_Manager.SetAvailableTextsMultiplayer();
				break;
			case "TIME":
				ui_Manager.MultiplayerSetTime(int.Parse(fields[1]));
				break;
			case "MOVE":
			case "CLEAR":
			case "READY":
				multiplayerController.Receive(fields);
				break;
			case "VERSION":
				ui_Manager.CancelPressed();
				ui_Manager.UpdateRequiredPopUp();
				break;
			case "DOWN":
				ui_Manager.CancelPressed();
				ui_Manager.ServerDownPopUp();
				break;
			case "ERROR":
				ui_Manager.CancelPressed();
				ui_Manager.UnknownErrorPopUp();
				break;
			case "LEFT":
			case "CLOSED":
				// once the battle has begun, it ends on this side alone
				if (ui_Manager.multiplayerStarted)
					Disconnect();
				else
					ui_Manager.Disconnected();
				break;
		}
	}
}
