// Stand-in for Unity's Time, Debug, PlayerPrefs, QualitySettings, Application, LayerMask and Input: plain, only what
// the project calls; the host (EngineHost) sets time and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; } = 0.02f;
		/// <summary>
		/// This stub fixes it at 0.02 with no public setter, while Unity lets scripts change the
		/// fixed step.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	// Kept as "key=value" lines in PlayerPrefs.txt next to the program; Save writes the file.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) s_values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				return s_values;
			}
		}

		internal static void Reload() => s_values = null;

		public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static int GetInt(string key, int defaultValue = 0) =>
			Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
		public static void DeleteAll() => Values.Clear();

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class QualitySettings
	{
		static int s_level = 3;
		public static int GetQualityLevel() => s_level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => s_level = index;
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8, LinuxPlayer = 13
	}

	public static class Application
	{
		/// <summary>
		/// This stub always reports LinuxPlayer, while Unity reports the platform that is actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		// The host always plays the scene.
		public static bool isPlaying => true;
	}

	// Layer names come from ProjectSettings/TagManager.asset, looked for above the program and the working folder.
	public struct LayerMask
	{
		static Dictionary<int, string> s_layers;

		static Dictionary<int, string> Layers
		{
			get
			{
				if (s_layers != null) return s_layers;
				s_layers = new Dictionary<int, string>();
				string file = Find(AppContext.BaseDirectory) ?? Find(Directory.GetCurrentDirectory());
				if (file != null)
					foreach (string line in File.ReadAllLines(file))
					{
						Match m = Regex.Match(line, @"^\s*(?:Builtin|User) Layer (\d+):\s*(.*?)\s*$");
						if (m.Success && m.Groups[2].Value.Length > 0) s_layers[int.Parse(m.Groups[1].Value)] = m.Groups[2].Value;
					}
				return s_layers;
			}
		}

		static string Find(string dir)
		{
			for (; dir != null; dir = Path.GetDirectoryName(dir))
			{
				string file = Path.Combine(dir, "ProjectSettings", "TagManager.asset");
				if (File.Exists(file)) return file;
			}
			return null;
		}

		public static int NameToLayer(string layerName)
		{
			foreach (var pair in Layers)
				if (pair.Value == layerName) return pair.Key;
			return -1;
		}
	}

	public static class Input
	{
		internal static readonly bool[] pressed = new bool[3];
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButtonDown(int button) => pressed[button];
	}
}
