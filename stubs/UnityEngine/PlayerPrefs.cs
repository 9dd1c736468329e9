// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file (values "i:5", "f:0.5", "s:text").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> table;
		static string path;

		public static string FilePath
		{
			get { return path ?? DefaultPath(); }
			set
			{
				path = value;
				Load();
			}
		}

		static string DefaultPath()
		{
			string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			return string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.prefs") : env;
		}

		static Dictionary<string, string> Table
		{
			get
			{
				if (table == null)
				{
					path = FilePath;
					Load();
				}
				return table;
			}
		}

		static void Load()
		{
			table = new Dictionary<string, string>();
			if (!File.Exists(path))
				return;
			try
			{
				table = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? table;
			}
			catch (JsonException)
			{
				Debug.LogWarning("PlayerPrefs: unreadable file " + path);
			}
		}

		static bool TryGet(string key, string prefix, out string value)
		{
			value = null;
			if (key == null || !Table.TryGetValue(key, out string stored) || stored == null || !stored.StartsWith(prefix, StringComparison.Ordinal))
				return false;
			value = stored.Substring(prefix.Length);
			return true;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			return TryGet(key, "i:", out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return TryGet(key, "f:", out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue) { return TryGet(key, "s:", out string s) ? s : defaultValue; }

		public static void SetInt(string key, int value) { Table[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Table[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Table[key] = "s:" + value; }
		public static bool HasKey(string key) { return key != null && Table.ContainsKey(key); }
		public static void DeleteKey(string key) { Table.Remove(key); }
		public static void DeleteAll() { Table.Clear(); }

		/// <summary>
		/// Save is the only method here that writes the file, so Set and Delete calls after the
		/// last Save are lost when the process ends; Unity also writes its preferences to disk when
		/// the application quits.
		/// </summary>
		public static void Save()
		{
			Dictionary<string, string> t = Table;
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			File.WriteAllText(path, JsonSerializer.Serialize(t, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
