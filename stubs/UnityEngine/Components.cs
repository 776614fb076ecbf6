// Stand-in for the engine's components (rendering, camera, animation, particles, audio, 2D colliders): only what the
// scripts call; what the screen would show is printed as [anim] and [sound] lines.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material
	{
		public Color color = Color.white;
		public Texture2D mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material = new Material();

		internal override Component CopyFor(GameObject owner)
		{
			Renderer r = (Renderer)base.CopyFor(owner);
			r.material = new Material { color = material.color, mainTexture = material.mainTexture, mainTextureScale = material.mainTextureScale };
			return r;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer { }

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		// the scene's first active camera
		public static Camera main {
			// Takes the first active, enabled camera; Unity instead takes an enabled camera tagged
			// MainCamera.
			get {
				foreach (GameObject go in GameObject.all) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		private float unit { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = transform.position;
			return new Vector3((world.x - p.x) / unit + Screen.width / 2f, (world.y - p.y) / unit + Screen.height / 2f, world.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z + screen.z);
		}
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, float> lengths = new Dictionary<string, float>();
		private Dictionary<string, string> events = new Dictionary<string, string>();
		private float left = -1;

		public string state { get; private set; }

		// scene set-up: a state that lasts a while and then sends an event to its object
		public void AddTimedState(string stateName, float length, string eventName)
		{
			lengths[stateName] = length;
			events[stateName] = eventName;
		}

		public void Play(string stateName)
		{
			state = stateName;
			left = lengths.ContainsKey(stateName) ? lengths[stateName] : -1;
			Console.WriteLine("[anim] " + gameObject.name + ": " + stateName);
		}

		internal void Tick()
		{
			if (left < 0) return;
			left -= Time.deltaTime;
			if (left <= 0) {
				left = -1;
				gameObject.SendMessage(events[state]);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		private float playedAt = float.NegativeInfinity;

		public void Play() { playedAt = Time.time; }
		public void Stop() { playedAt = float.NegativeInfinity; }
		/// <summary>
		/// Compares the time since Play with duration; Unity's IsAlive instead asks whether
		/// particles are still alive or being emitted.
		/// </summary>
		public bool IsAlive() { return Time.time - playedAt < duration; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play() { Console.WriteLine("[sound] play " + gameObject.name + " (volume " + volume + ")"); }
		public void Stop() { Console.WriteLine("[sound] stop " + gameObject.name + " (volume " + volume + ")"); }
	}

	public static class Resources
	{
		// the clip Assets/Resources/<path>.wav, its length read from the WAV header; null when absent
		public static Object Load(string path)
		{
			// Loads only .wav files, always as an AudioClip; Unity's Resources.Load finds assets
			// of any type.
			string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".wav");
			if (!File.Exists(file)) return null;
			byte[] head = new byte[44];
			using (FileStream s = File.OpenRead(file)) s.Read(head, 0, 44);
			int byteRate = BitConverter.ToInt32(head, 28), dataSize = BitConverter.ToInt32(head, 40);
			return new AudioClip { name = Path.GetFileName(path), length = byteRate > 0 ? (float)dataSize / byteRate : 0 };
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D { }

	public static class LayerMask
	{
		/// <summary>
		/// Layers 1 to 7 have no names here, so built-in names such as Water or UI give -1 instead
		/// of their Unity indices.
		/// </summary>
		private static readonly string[] names = { "Default", "", "", "", "", "", "", "", "Menu", "Enemy", "Neko", "DefaultAd" };

		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public static class Physics2D
	{
		// the box collider on an active object of a layer in the mask that holds the point; the one created last where several do
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			Collider2D found = null;
			foreach (GameObject go in GameObject.all) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (box == null || !box.enabled) continue;
				Vector3 p = go.transform.position, s = go.transform.lossyScale;
				float w = Math.Abs(box.size.x * s.x) / 2, h = Math.Abs(box.size.y * s.y) / 2;
				if (Math.Abs(point.x - p.x) <= w && Math.Abs(point.y - p.y) <= h) found = box;
			}
			return found;
		}
	}
}
