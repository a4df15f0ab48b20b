// Stand-in for Unity's physics, audio and graphics components and services: Rigidbody, Collider,
// HingeJoint, Collision, AudioSource, AudioClip, textures, Material, Graphics, Debug, Gizmos, PlayerPrefs,
// Screen, QualitySettings and WWW. Nothing moves, sounds or renders: each keeps what the scripts set,
// plays and draw, and prints the sounds it plays.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 centerOfMass { get; set; }
		public Vector3 force;
		public Vector3 torque;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) { force += f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForceAtPosition(Vector3 f, Vector3 pos) {
			force += f;
			torque += Vector3.Cross(pos - position, f);
		}
		public void AddRelativeForce(float x, float y, float z) { force += rotation * new Vector3(x, y, z); }
		public void AddRelativeTorque(float x, float y, float z) { torque += rotation * new Vector3(x, y, z); }
	}

	public class Collider : Component { }

	public struct JointSpring {
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public class HingeJoint : Component {
		public JointSpring spring { get; set; }
		public bool useSpring { get; set; }
	}

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision {
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
	}

	public class AudioClip : Object {
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		bool _playing;
		float _start;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public AudioClip lastOneShot;
		public float lastOneShotVolume;

		public bool isPlaying { get { return _playing && clip != null && Time.time - _start < clip.length; } }

		public void Play() {
			_playing = true;
			_start = Time.time;
			Console.WriteLine(string.Format("[audio] {0}: play {1} volume {2:0.###}", name, clip, volume));
		}

		public void Stop() { _playing = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			lastOneShot = clip;
			lastOneShotVolume = volumeScale;
			Console.WriteLine(string.Format("[audio] {0}: one-shot {1} volume {2:0.###}", name, clip, volumeScale));
		}
	}

	public class Texture : Object {
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture(int width, int height) { this.width = width; this.height = height; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) : base(width, height) { }
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) : base(width, height) { }
	}

	public class Shader : Object { }

	public class Material : Object {
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader { get; private set; }
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats[propertyName]; }
		public Color GetColor(string propertyName) { return colors[propertyName]; }
	}

	public static class Graphics {
		public static Texture lastSource;
		public static RenderTexture lastDestination;
		public static Material lastMaterial;

		public static void Blit(Texture source, RenderTexture dest, Material mat) {
			lastSource = source;
			lastDestination = dest;
			lastMaterial = mat;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Color color;
	}

	public static class Debug {
		public static List<Ray> rays = new List<Ray>();
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir) { DrawRay(start, dir, Color.white); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
			rays.Add(new Ray { origin = start, direction = dir, color = color });
		}
	}

	public static class Gizmos {
		public static List<Ray> rays = new List<Ray>();
		public static Color color = Color.white;
		public static void DrawRay(Vector3 from, Vector3 direction) {
			rays.Add(new Ray { origin = from, direction = direction, color = color });
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, float> floats = new Dictionary<string, float>();
		public static float GetFloat(string key, float defaultValue) {
			return floats.TryGetValue(key, out float v) ? v : defaultValue;
		}
		public static void SetFloat(string key, float value) { floats[key] = value; }
	}

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class QualitySettings {
		public static int vSyncCount { get; set; }
	}

	/// <summary>
	/// A real GET through HttpClient, which honours http_proxy; the engine resumes a coroutine waiting
	/// on it once the download has ended.
	/// </summary>
	public class WWW {
		readonly System.Threading.Tasks.Task<byte[]> _download;
		string _error;
		byte[] _bytes;
		public string url { get; private set; }

		public WWW(string url) {
			this.url = url;
			_download = Get(url);
		}

		static async System.Threading.Tasks.Task<byte[]> Get(string url) {
			using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
				return await client.GetByteArrayAsync(url);
		}

		internal void Wait() {
			if (_bytes != null || _error != null) return;
			try {
				_bytes = _download.GetAwaiter().GetResult();
			} catch (Exception e) {
				_error = e.Message;
			}
		}

		public string error { get { Wait(); return _error; } }
		public byte[] bytes { get { Wait(); return _bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// A PNG keeps the size its header gives; other data gives Unity's 8 x 8 placeholder size.
		/// </summary>
		public Texture2D texture {
			get {
				byte[] b = bytes;
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				Texture2D tex = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
				tex.name = url.Substring(url.LastIndexOf('/') + 1);
				return tex;
			}
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}
}
