using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

// The host's part: loads MainScene, runs about 60 frames a second and turns typed lines into input.
// Options: --store Google|IOS|Amazon (the scene's store setting; IOS runs as an iOS player), --port N (the multiplayer server's port).
public static class Program
{
	public static void Main(string[] args)
	{
		UnityEngine.Debug.Logged += message => Console.WriteLine(message);
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => Application.Quit();
		Ui_Manager ui = MainScene.Load();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--store")
				ui.packagesManager.whichStore = Enum.Parse<App_Stores>(args[i + 1], true);
			else if (args[i] == "--port")
				ui.connectionScreen.port = int.Parse(args[i + 1]);
		}
		// The iOS store comes with an iOS player; the other stores run on Android.
		if (ui.packagesManager.whichStore == App_Stores.IOS)
			Application.platform = RuntimePlatform.IPhonePlayer;

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		double waitUntil = 0;
		while (true)
		{
			Thread.Sleep(15);
			double now = clock.Elapsed.TotalSeconds;
			Host.Frame((float)(now - last));
			last = now;
			if (now < waitUntil)
				continue;
			if (!lines.TryTake(out string command))
			{
				if (lines.IsCompleted)
					return;
				continue;
			}
			Console.WriteLine("> " + command);
			string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			string verb = words.Length > 0 ? words[0] : "";
			string rest = command.Trim().Length > verb.Length ? command.Trim().Substring(verb.Length).Trim() : "";
			if (verb == "quit")
				return;
			else if (verb == "show")
				Console.Write(Host.Render());
			else if (verb == "back")
				Host.PressKey(KeyCode.Escape);
			else if (verb == "wait" && float.TryParse(rest, out float seconds))
				waitUntil = now + seconds;
			else if (verb == "click" && rest != "")
				Report(Host.Click(rest), "nothing clickable is named " + rest);
			else if (verb == "type" && words.Length == 3)
				Report(Host.Type(words[1], words[2]), "no input field is named " + words[1]);
			else if (verb != "")
				Console.WriteLine("commands: click NAME | type NAME TEXT | back | wait SECONDS | show | quit");
		}
	}

	static void Report(bool done, string failure)
	{
		if (!done)
			Console.WriteLine(failure);
	}
}
