// Stand-in for the engine's application services (Application, Screen, Time, Input, PlayerPrefs, WWW, Debug):
// only what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum ScreenOrientation { Portrait }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Application
	{
		/// <summary>
		/// Unity gives a platform-specific folder here; this stub uses the working directory.
		/// </summary>
		public static string persistentDataPath = ".";
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets"); } }
		public static int targetFrameRate;
		/// <summary>
		/// Always reports a LAN connection, while Unity reports the device's actual state.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		internal static string levelToLoad;

		// the level is built at the end of the frame; the last call in a frame wins
		public static void LoadLevel(string name) { levelToLoad = name; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640×1136, unlike Unity, which reports the device's resolution.
		/// </summary>
		public static int width = 640;
		public static int height = 1136;
		public static ScreenOrientation orientation;
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/60 s, unlike Unity, where deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
		public static float time { get; internal set; }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public int fingerId;

		public Touch(TouchPhase phase, float x, float y) { this.phase = phase; position = new Vector2(x, y); fingerId = 0; }
	}

	public static class Input
	{
		internal static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	// kept as key=value lines in PlayerPrefs.txt in persistentDataPath: read on first use, written by Save and on quit
	public static class PlayerPrefs
	{
		/// <summary>
		/// Holds ints only; Unity's PlayerPrefs also keeps floats and strings.
		/// </summary>
		private static Dictionary<string, int> values;

		private static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							int eq = line.IndexOf('=');
							if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key) { return Values.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, Values.Select(kv => kv.Key + "=" + kv.Value));
		}

		internal static void Forget() { values = null; }
	}

	// http(s) through HttpClient (which honours http_proxy); a plain path or file:// reads the file
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private Task<byte[]> download;

		public WWW(string url)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://")) {
				download = client.GetByteArrayAsync(url);
				return;
			}
			try {
				bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public bool isDone {
			get {
				if (download == null) return true;
				if (!download.IsCompleted) return false;
				if (download.IsCompletedSuccessfully) bytes = download.Result;
				else error = download.Exception?.GetBaseException().Message ?? "cancelled";
				download = null;
				return true;
			}
		}

		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
