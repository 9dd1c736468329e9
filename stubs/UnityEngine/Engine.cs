// Stand-in for the Unity engine: Debug, Application, audio, camera, canvas, sprite, attributes, Android bridge.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates a slice of the UnityEngine API for running outside Unity; log calls reach only the
	/// Logged event, with Warning or Error prefixes, and never a console.
	/// </summary>
	public static class Debug
	{
		public static event Action<string> Logged;

		public static void Log(object message) { Write(Text(message)); }
		public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
		public static void LogError(object message) { Write("Error: " + Text(message)); }
		public static void LogException(Exception exception) { Write("Error: " + exception); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		static void Write(string line)
		{
			Action<string> handler = Logged;
			if (handler != null)
				handler(line);
		}
	}

	public static class Application
	{
		public static string identifier { get; set; } = "com.example.armybattle";
		public static string version { get; set; } = "1.0";
		// The player the game runs in; the host sets it (an Android player unless it says otherwise).
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		/// <summary>
		/// This stub only logs the address, whereas Unity opens it in a browser or a handling app.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		// Unity writes PlayerPrefs to disk when the program quits.
		public static void Quit() { Debug.Log("Application.Quit"); PlayerPrefs.Save(); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public class Camera : Behaviour { }

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip lastPlayed;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			lastPlayed = clip;
		}

		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Collider : Component { }

	public class HideInInspectorAttribute : Attribute { }

	public class SerializeFieldAttribute : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			// As in Unity, the Java bridge exists only in an Android player.
			if (Application.platform != RuntimePlatform.Android)
				throw new InvalidOperationException("AndroidJavaObject " + className + ": no Java classes outside an Android player");
			this.className = className;
		}

		/// <summary>
		/// This stub only logs the call, whereas Unity's bridge invokes the Java method.
		/// </summary>
		public void Call(string method, params object[] args) { Write(method, args); }
		public void CallStatic(string method, params object[] args) { Write(method, args); }
		public void Dispose() { }

		void Write(string method, object[] args)
		{
			string list = string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture)));
			Debug.Log("Android " + className + "." + method + "(" + list + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
