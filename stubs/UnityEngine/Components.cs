// Stand-in for the Unity engine: physics, cameras and plain holders that remember what was done to them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;

		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled) continue;
				float distance;
				Vector3 normal;
				if (Intersect(ray, c.bounds, out distance, out normal) && distance <= maxDistance && (!found || distance < hitInfo.distance))
				{
					found = true;
					hitInfo.distance = distance;
					hitInfo.point = ray.GetPoint(distance);
					hitInfo.normal = normal;
					hitInfo.collider = c;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude);
		}

		static bool Intersect(Ray ray, Bounds b, out float distance, out Vector3 normal)
		{
			float tMin = 0f, tMax = float.PositiveInfinity;
			normal = Vector3.zero;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z };
			float[] hi = { b.max.x, b.max.y, b.max.z };
			int axis = -1;
			float side = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
				if (t1 > tMin) { tMin = t1; axis = i; side = s; }
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) { distance = 0; return false; }
			}
			distance = tMin;
			if (axis == 0) normal = new Vector3(side, 0, 0);
			if (axis == 1) normal = new Vector3(0, side, 0);
			if (axis == 2) normal = new Vector3(0, 0, side);
			return axis >= 0; // a ray that starts inside the box does not hit it
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float nx = (position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
			float ny = (position.y / Screen.height * 2 - 1) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1));
		}
	}

	public class AudioListener : Behaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float maxDistance = 500f;
		public bool isPlaying;
		public int timesPlayed;

		/// <summary>
		/// This stub only sets a flag and counts the call, while Unity plays the clip.
		/// </summary>
		public void Play() { isPlaying = true; timesPlayed++; }
		public void Stop() { isPlaying = false; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public int timesPlayed;

		public void Play() { isPlaying = true; timesPlayed++; }
		public void Stop() { isPlaying = false; }
	}

	[Serializable]
	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		/// <summary>
		/// The size is ignored in this stub, while Unity makes a texture of that width and height.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class AnimationState
	{
		public float time;
		public float length = 1f;
		public float speed = 1f;
		public int layer;
		public readonly List<Transform> mixingTransforms = new List<Transform>();

		public void AddMixingTransform(Transform mix) { mixingTransforms.Add(mix); }
		public void AddMixingTransform(Transform mix, bool recursive) { mixingTransforms.Add(mix); }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public readonly List<string> playing = new List<string>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) { s = new AnimationState(); states[name] = s; }
				return s;
			}
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }

		/// <summary>
		/// The fade length is ignored and the switch is instant in this stub, while Unity blends
		/// over that many seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = this[animation];
			playing.RemoveAll(n => this[n].layer == s.layer);
			playing.Add(animation);
		}

		public void Stop() { playing.Clear(); }

		internal void Advance(float deltaTime)
		{
			foreach (string n in playing) this[n].time += deltaTime * this[n].speed;
		}
	}

	public class GUIStyle
	{
		public string name = string.Empty;
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s)) { s = new GUIStyle(); s.name = styleName; styles[styleName] = s; }
			return s;
		}
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState;
	}

	public static class Resources
	{
		/// <summary>
		/// This stub always returns a new placeholder named after the path, while Unity returns
		/// null when nothing is found at that path.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			T placeholder = new T();
			placeholder.name = path;
			return placeholder;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.AddLog(string.Empty + message, false); }
		public static void LogError(object message) { Engine.AddLog(string.Empty + message, true); }
		/// <summary>
		/// Draws nothing in this stub, while Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
