using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game from MainScene as a player would, with a PlayerPrefs file of its own.
public class Game
{
	public readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");
	public Ui_Manager ui;

	public Game(Action<Ui_Manager> setUp = null)
	{
		AppStore.SetPaidForTests(false);
		Restart(setUp);
	}

	// A new start of the program: what was saved stays, the rest is gone.
	public void Restart(Action<Ui_Manager> setUp = null)
	{
		PlayerPrefs.FilePath = prefsFile;
		ui = MainScene.Load();
		setUp?.Invoke(ui);
		Host.Run(ui.loading_Gui.Loading_Delay + 0.5f);
		Assert.Empty(Host.Exceptions);
	}

	public void Click(params string[] names)
	{
		foreach (string name in names)
		{
			Assert.True(Host.Click(name), "cannot click " + name);
			Host.Run(1f);
		}
		Assert.Empty(Host.Exceptions);
	}

	public string Text(string name)
	{
		return Host.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	}
}
