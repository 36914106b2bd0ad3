// Stand-in for Unity's sound, input, application, screen and saved preferences: a sound prints the
// name of its object, an address prints in place of a browser, preferences live in a small file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Stays true until Stop is called, unlike Unity, where isPlaying is a read-only property
		/// that turns false when the clip ends.
		/// </summary>
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound: " + gameObject.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key)
		{
			return Engine.keysUp.Contains(key);
		}
	}

	public enum NetworkReachability
	{
		NotReachable, ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static NetworkReachability internetReachability => NetworkInterface.GetIsNetworkAvailable()
			? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		/// <summary>
		/// The scene is replaced at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.nextScene = name;
		}

		public static void Quit()
		{
			Console.WriteLine("(the game quits)");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class PlayerPrefs
	{
		const string Path = "playerprefs.txt";
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs => prefs ??= File.Exists(Path)
			? File.ReadLines(Path).Select(l => l.Split('\t')).ToDictionary(f => f[0],
				f => f[1] == "int" ? (object)int.Parse(f[2]) : float.Parse(f[2], CultureInfo.InvariantCulture))
			: new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			return Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			Save();
		}

		public static void SetFloat(string key, float value)
		{
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		/// <summary>
		/// Rewrites the whole file on every set or delete, unlike Unity, which keeps changes in
		/// memory until PlayerPrefs.Save or quitting.
		/// </summary>
		static void Save()
		{
			File.WriteAllLines(Path, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t"
				+ Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public class WWW
	{
		/// <summary>
		/// Form escaping: a space becomes '+'.
		/// </summary>
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
