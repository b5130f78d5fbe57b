// Stand-in for the Unity engine: the scene, the frame loop, cloning, RPC delivery and the log.
// The host drives it through the public members of Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Repeating
		{
			public MonoBehaviour target;
			public string method;
			public float next;
			public float rate;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Repeating> repeating = new List<Repeating>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly HashSet<string> touching = new HashSet<string>();
		static readonly List<string> log = new List<string>();
		static readonly List<string> errors = new List<string>();
		static List<GuiRecord> drawn = new List<GuiRecord>();

		// Where errors go as they come; the host may replace it.
		public static Action<string> ErrorPrinter = message => Console.Error.WriteLine("ERROR: " + message);

		public static IList<string> Log { get { return log; } }
		public static IList<string> Errors { get { return errors; } }
		public static IList<GuiRecord> Drawn { get { return drawn; } }

		public static void Reset()
		{
			objects.Clear();
			repeating.Clear();
			toDestroy.Clear();
			touching.Clear();
			log.Clear();
			errors.Clear();
			drawn = new List<GuiRecord>();
			Input.Clear();
			GUI.Reset();
			Network.Reset();
			Cursor.lockState = CursorLockMode.None;
			Time.time = 0;
			Time.frameCount = 0;
		}

		internal static void Register(GameObject g) { objects.Add(g); }
		internal static GameObject[] Objects() { return objects.ToArray(); }

		internal static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
				foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (!c.destroyed && c is T) found.Add((T)c);
			return found;
		}

		static bool IsLive(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void AddLog(string message, bool error)
		{
			if (!error)
			{
				log.Add(message);
				return;
			}
			log.Add("ERROR: " + message);
			errors.Add(message);
			ErrorPrinter(message);
		}

		// A prefab is kept out of the scene: its components run only in its copies.
		public static GameObject NewPrefab(string name)
		{
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		// A copy owned by another peer, standing for a second player's object.
		public static GameObject InstantiateRemote(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			return (GameObject)SpawnNetworked(prefab, position, rotation, 1);
		}

		internal static GameObject OwnerOf(Object o)
		{
			GameObject g = o as GameObject;
			return g != null ? g : ((Component)o).gameObject;
		}

		internal static Object SpawnNetworked(Object prefab, Vector3 position, Quaternion rotation, int owner)
		{
			GameObject copy = Spawn(OwnerOf(prefab), position, rotation, false);
			foreach (NetworkView v in copy.GetComponentsInChildren<NetworkView>())
			{
				v.ownerPeer = owner;
				v.viewID = Network.NewViewID();
			}
			WakeHierarchy(copy);
			return copy;
		}

		internal static T Spawn<T>(T original, Vector3 position, Quaternion rotation, bool wake) where T : Object
		{
			GameObject source = OwnerOf(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneObject(source, map, source.name + "(Clone)");
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) Serializer.Copy(from, (Component)pair.Value, map);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (wake) WakeHierarchy(copy);
			return (T)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, string name)
		{
			GameObject copy = new GameObject(name);
			copy.tag = source.tag;
			copy.selfActive = source.selfActive;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.go = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneObject(child.gameObject, map, child.gameObject.name);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void WakeHierarchy(GameObject root)
		{
			foreach (GameObject g in Hierarchy(root).ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) Wake(c);
		}

		internal static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !toDestroy.Contains(o)) toDestroy.Add(o);
		}

		/// <summary>
		/// Unlike Unity, which calls OnDestroy on the scripts of a destroyed object that was
		/// active, this stub sends no script message here. It only marks the objects and components
		/// destroyed, drops them from the scene list and parent, and removes their pending
		/// repeating calls.
		/// </summary>
		static void FinishDestroy()
		{
			foreach (Object o in toDestroy.ToArray())
			{
				GameObject g = o as GameObject;
				if (g == null)
				{
					o.destroyed = true;
					continue;
				}
				foreach (GameObject part in Hierarchy(g).ToArray())
				{
					part.destroyed = true;
					foreach (Component c in part.components) c.destroyed = true;
					objects.Remove(part);
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			toDestroy.Clear();
			repeating.RemoveAll(r => r.target.destroyed);
		}

		internal static void AddRepeating(MonoBehaviour target, string method, float time, float rate)
		{
			Repeating r = new Repeating();
			r.target = target;
			r.method = method;
			r.next = Time.time + time;
			r.rate = rate;
			repeating.Add(r);
		}

		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		static void Call(object target, string method, params object[] args)
		{
			string key = target.GetType().FullName + "." + method + "/" + args.Length;
			MethodInfo m;
			if (!messages.TryGetValue(key, out m))
			{
				m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, args.Select(a => a.GetType()).ToArray(), null);
				messages[key] = m;
			}
			if (m != null) Invoke(target, m, args);
		}

		static void Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				string at = inner.StackTrace == null ? string.Empty : inner.StackTrace.Split('\n')[0].Trim();
				AddLog(inner.GetType().Name + ": " + inner.Message + " " + at, true);
			}
		}

		public static void Frame()
		{
			List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && IsLive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			// FixedUpdate runs exactly once per frame here, followed by one physics step of
			// Time.fixedDeltaTime. Unity runs it zero or more times a frame, as many fixed steps
			// as the elapsed time allows.
			foreach (MonoBehaviour b in behaviours)
				if (b.started && IsLive(b)) Call(b, "FixedUpdate");
			StepPhysics();
			foreach (MonoBehaviour b in behaviours)
				if (b.started && IsLive(b)) Call(b, "Update");
			// Unity calls LateUpdate on each script after Update, but this stub sends no
			// LateUpdate at all.
			foreach (Animation a in Live<Animation>()) a.Advance(Time.deltaTime);
			Time.time += Time.deltaTime;
			foreach (Repeating r in repeating.ToArray())
				if (Time.time >= r.next && IsLive(r.target))
				{
					r.next += r.rate;
					Call(r.target, r.method);
				}
			GUI.BeginPass();
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.started && IsLive(b)) Call(b, "OnGUI");
			drawn = new List<GuiRecord>(GUI.records);
			GUI.EndPass();
			Input.EndFrame();
			FinishDestroy();
			Time.frameCount++;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
		}

		static void StepPhysics()
		{
			List<Rigidbody> bodies = Live<Rigidbody>();
			foreach (Rigidbody rb in bodies)
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity = rb.velocity + new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
				rb.transform.position = rb.transform.position + rb.velocity * Time.fixedDeltaTime;
			}
			List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
			HashSet<string> now = new HashSet<string>();
			foreach (Rigidbody rb in bodies)
			{
				if (rb.isKinematic) continue;
				Collider own = rb.GetComponent<Collider>();
				if (own == null || !own.enabled) continue;
				foreach (Collider other in colliders)
				{
					// A contact here is just an overlap of axis-aligned bounds, tested once a
					// frame and only from non-kinematic bodies with an enabled collider. When a
					// pair stops touching it simply drops out of the set, and no OnCollisionExit
					// is sent, unlike Unity.
					if (other.gameObject == rb.gameObject || !Overlap(own.bounds, other.bounds)) continue;
					string key = own.GetHashCode() + ":" + other.GetHashCode();
					now.Add(key);
					string message = touching.Contains(key) ? "OnCollisionStay" : "OnCollisionEnter";
					SendCollision(rb.gameObject, other, message);
					SendCollision(other.gameObject, own, message);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void SendCollision(GameObject receiver, Collider other, string message)
		{
			Collision collision = new Collision();
			collision.collider = other;
			foreach (Component c in receiver.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				// Unity also sends collision messages to disabled scripts and accepts a handler
				// with no Collision parameter. Here only started, enabled scripts get them, and
				// Call looks the method up by one Collision argument, so a parameterless
				// OnCollisionEnter is never called.
				if (b != null && b.started && IsLive(b)) Call(b, message, collision);
			}
		}

		static readonly Dictionary<Type, MethodInfo[]> rpcMethods = new Dictionary<Type, MethodInfo[]>();

		static MethodInfo[] RpcMethods(Type type)
		{
			MethodInfo[] found;
			if (!rpcMethods.TryGetValue(type, out found))
			{
				found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.IsDefined(typeof(RPC), true)).ToArray();
				rpcMethods[type] = found;
			}
			return found;
		}

		internal static void SendRpc(NetworkView view, string name, RPCMode mode, object[] args)
		{
			GameObject g = view.gameObject;
			if (!Network.started)
			{
				AddLog("RPC '" + name + "' on '" + g.name + "' failed: the network is not started", true);
				return;
			}
			bool found = false;
			foreach (Component c in g.components.ToArray())
			{
				foreach (MethodInfo m in RpcMethods(c.GetType()))
				{
					if (m.Name != name) continue;
					found = true;
					ParameterInfo[] ps = m.GetParameters();
					bool fits = ps.Length == args.Length;
					for (int i = 0; fits && i < ps.Length; i++)
						fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType == args[i].GetType();
					if (!fits)
					{
						AddLog("RPC '" + name + "' on '" + g.name + "' failed: " + c.GetType().Name + "." + name + " takes " + ps.Length
							+ " parameters (" + string.Join(", ", ps.Select(p => p.ParameterType.Name)) + ") but got " + args.Length
							+ " (" + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)) + ")", true);
						continue;
					}
					bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
					if (local && !c.destroyed) Invoke(c, m, args);
				}
			}
			if (!found)
				AddLog("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + g.name + "'", true);
		}

		// Host input: keys, mouse, axes, clicks and typing for the next frame.
		public static void Press(KeyCode key) { Input.down.Add(key); }
		public static void Hold(KeyCode key) { Input.down.Add(key); Input.held.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void MoveMouse(float x, float y) { Input.guiMouse = new Vector2(x, y); }
		public static void MouseDown(int button) { Input.buttonsDown.Add(button); Input.buttonsHeld.Add(button); }
		public static void MouseUp(int button) { Input.buttonsHeld.Remove(button); }

		public static void Click(string label, int button)
		{
			GUI.clickLabel = label;
			GUI.clickPoint = null;
			GUI.clickButton = button;
		}

		public static void ClickAt(float x, float y, int button)
		{
			GUI.clickPoint = new Vector2(x, y);
			GUI.clickLabel = null;
			GUI.clickButton = button;
			Input.guiMouse = new Vector2(x, y);
		}

		public static void Type(string text, string control)
		{
			GUI.typedText = text;
			GUI.typedTarget = control;
		}
	}

	// What the engine's serializer does to components that are added or cloned.
	static class Serializer
	{
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			// Only public instance fields are copied or defaulted here. Unity's serializer also
			// handles private fields marked SerializeField, which a clone made by this stub leaves
			// at their initial values.
			return t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0);
		}

		static bool IsUserSerializable(Type t)
		{
			return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		public static void FillDefaults(object target)
		{
			FillDefaults(target, 0);
		}

		static void FillDefaults(object target, int depth)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, string.Empty);
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
				else if (IsUserSerializable(t) && depth < 3)
				{
					object value = Activator.CreateInstance(t, true);
					FillDefaults(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		public static void Copy(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object value;
				if (TryCopy(f.GetValue(from), f.FieldType, map, 0, out value)) f.SetValue(to, value);
			}
			FillDefaults(to);
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null) return true;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			Type t = value.GetType();
			if (t.IsValueType || t == typeof(string)) return true;
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element;
					TryCopy(source.GetValue(i), t.GetElementType(), map, depth, out element);
					copy.SetValue(element, i);
				}
				result = copy;
				return true;
			}
			if (IsList(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value)
				{
					object element;
					TryCopy(e, t.GetGenericArguments()[0], map, depth, out element);
					list.Add(element);
				}
				result = list;
				return true;
			}
			// Nested serializable classes are copied only three levels deep here, and deeper ones
			// keep their initial values. Unity's serializer goes to a depth of ten.
			if (IsUserSerializable(t) && depth < 3)
			{
				object copy = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Fields(t))
				{
					object fieldValue;
					if (TryCopy(f.GetValue(value), f.FieldType, map, depth + 1, out fieldValue)) f.SetValue(copy, fieldValue);
				}
				result = copy;
				return true;
			}
			return false;
		}
	}
}
