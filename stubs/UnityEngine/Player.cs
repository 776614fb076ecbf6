// Stand-in for the engine's player loop: builds levels through stubs/Scenes.cs and runs the frames
// (Start of new behaviours, Update, animators, coroutines, then the level load asked for during the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Player
	{
		internal static bool building;

		public static string level { get; private set; }

		// a fresh engine, saved data in dataPath, and the first level
		public static void Boot(string dataPath, string firstLevel = "Init")
		{
			foreach (GameObject go in GameObject.all.ToArray()) go.DestroyTree();
			PlayerPrefs.Forget();
			Application.persistentDataPath = dataPath;
			Application.levelToLoad = null;
			Input.touches = new Touch[0];
			Time.time = 0;
			Load(firstLevel);
		}

		public static void Frame(params Touch[] touches)
		{
			Input.touches = touches;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
			// Update goes to those running when the frame began and those started now: one enabled during Update waits a frame
			HashSet<MonoBehaviour> due = new HashSet<MonoBehaviour>(behaviours.Where(mb => mb.started && Running(mb)));
			foreach (MonoBehaviour mb in behaviours) {
				if (mb.awoken && !mb.started && Running(mb)) {
					mb.started = true;
					due.Add(mb);
					mb.CallMethod("Start", null);
				}
			}
			foreach (MonoBehaviour mb in behaviours) {
				if (due.Contains(mb) && Running(mb)) mb.CallMethod("Update", null);
			}
			foreach (Animator a in Live<Animator>()) {
				if (Running(a)) a.Tick();
			}
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) {
				foreach (IEnumerator routine in mb.coroutines.ToArray()) {
					if (mb.destroyed) break;
					if (routine.Current is WWW www && !www.isDone) continue;
					if (!routine.MoveNext()) mb.coroutines.Remove(routine);
				}
			}
			Input.touches = new Touch[0];
			if (Application.levelToLoad != null) {
				string name = Application.levelToLoad;
				Application.levelToLoad = null;
				Load(name);
			}
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		// the app goes to the background (true) or comes back (false)
		public static void Pause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
			Broadcast("OnApplicationFocus", !paused);
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		// each active object that shows something or takes a touch
		public static List<string> Look()
		{
			List<string> lines = new List<string>();
			foreach (GameObject go in GameObject.all) {
				if (!go.activeInHierarchy) continue;
				Renderer r = go.renderer;
				GUIText text = go.GetComponent<GUIText>();
				if (!(r != null && r.enabled) && text == null && go.GetComponent<Collider2D>() == null) continue;
				Vector3 w = go.transform.position, s = go.transform.lossyScale;
				Vector3 p = Camera.main != null ? Camera.main.WorldToScreenPoint(w) : new Vector3(w.x + Screen.width / 2f, w.y + Screen.height / 2f, 0);
				string line = go.name + " at (" + Round(p.x) + ", " + Round(p.y) + ") scale (" + Round(s.x) + ", " + Round(s.y) + ")";
				Animator anim = go.GetComponent<Animator>();
				if (anim != null && anim.state != null) line += " anim " + anim.state;
				if (r is SpriteRenderer sr && sr.sprite != null) line += " sprite " + sr.sprite.name;
				if (r != null && r.material.mainTexture != null) line += " texture " + r.material.mainTexture.name;
				if (r != null && r.enabled) line += " alpha " + Round(r.material.color.a);
				if (text != null) line += " text \"" + text.text + "\"";
				lines.Add(line);
			}
			return lines;
		}

		private static string Round(float f) { return Math.Round(f, 2).ToString(System.Globalization.CultureInfo.InvariantCulture); }

		private static bool Running(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		private static List<T> Live<T>() where T : Component
		{
			return GameObject.all.ToArray().SelectMany(go => go.components.OfType<T>()).ToList();
		}

		private static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) {
				if (Running(mb)) mb.CallMethod(message, value);
			}
		}

		// every object not kept by DontDestroyOnLoad is destroyed and the named level is built
		private static void Load(string name)
		{
			if (!Scenes.levels.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' is not there");
				return;
			}
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (go.transform.parent == null && !go.keep && !go.destroyed) go.DestroyTree();
			}
			int first = GameObject.all.Count;
			building = true;
			Scenes.levels[name]();
			building = false;
			level = name;
			Console.WriteLine("[level] " + name);
			foreach (GameObject go in GameObject.all.Skip(first).ToArray()) go.AwakeTree();
		}
	}
}
