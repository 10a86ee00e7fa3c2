// The stand-in's own frame loop and driver (not Unity API): scenes, frames, messages, coroutines, Destroy, Instantiate, fed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal class Timer { internal MonoBehaviour owner; internal string method; internal float time, rate; }
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static List<Timer> s_invokes = new List<Timer>();
		internal static bool s_buildingAsset, s_buildingScene;
		static List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
		internal static int s_scene = -1;
		static int s_pendingScene = -1;
		static bool s_inFrame;
		static double s_time, s_unscaled, s_fixedTime;
		static int s_fixedCount;
		static Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static bool quitRequested;
		public static bool offline;

		public static void RegisterScene(string name, Action build) { s_scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		// Loads at the end of the frame, as Unity does (at once when called between frames).
		public static void LoadScene(string name)
		{
			int index = s_scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			s_pendingScene = index;
			if (s_inFrame) return;
			s_inFrame = true;
			while (s_pendingScene >= 0) DoLoad();
			s_inFrame = false;
		}

		static void DoLoad()
		{
			int index = s_pendingScene;
			s_pendingScene = -1;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroy) DestroyNow(go);
			bool first = s_scene < 0;
			s_scene = index;
			// as in Unity, the scene's objects all exist before the first Awake
			s_buildingScene = true;
			try { s_scenes[index].Value(); } catch (Exception e) { Debug.LogException(e); }
			s_buildingScene = false;
			foreach (GameObject go in s_objects.ToArray()) Wake(go);
			if (!first) foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_awake && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index);
			Console.WriteLine("[Scene] " + s_scenes[index].Key);
		}

		public static void Step()
		{
			s_inFrame = true;
			// Each Step advances a fixed 1/60 second however long it really took, where Unity
			// measures the real frame time.
			double dt = 1.0 / 60.0;
			s_unscaled += dt;
			s_time += dt * Time.timeScale;
			Time.unscaledDeltaTime = (float)dt;
			// realtimeSinceStartup is this simulated clock, not wall-clock time as in Unity.
			Time.unscaledTime = Time.realtimeSinceStartup = (float)s_unscaled;
			Time.deltaTime = (float)(dt * Time.timeScale);
			Time.time = (float)s_time;
			Time.frameCount++;
			Input.NextFrame();
			Starts();
			// Fixed steps catch up here with no cap, while Unity limits the catch-up through
			// Time.maximumDeltaTime.
			while (s_fixedTime + Time.fixedDeltaTime <= s_time + 1e-9)
			{
				s_fixedTime += Time.fixedDeltaTime;
				s_fixedCount++;
				float keep = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.ProcessTriggers();
				Resume(c => c.wait is WaitForFixedUpdate && s_fixedCount > c.waitFixed);
				Time.deltaTime = keep;
			}
			Starts();
			Each("Update");
			foreach (Timer t in s_invokes.ToArray())
			{
				if (t.owner == null || t.owner.m_destroyed) { s_invokes.Remove(t); continue; }
				if (t.time > Time.time || !s_invokes.Contains(t)) continue;
				if (t.rate < 0) s_invokes.Remove(t); else t.time += Math.Max(t.rate, 0.0001f);
				Call(t.owner, t.method);
			}
			Resume(c =>
			{
				object w = c.wait;
				if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
				if (w is Coroutine co) return co.done;
				return c.waitFrame < Time.frameCount && (!(w is WaitForSeconds) || Time.time >= c.waitUntil);
			});
			Each("LateUpdate");
			Resume(c => c.wait is WaitForEndOfFrame);
			foreach (KeyValuePair<Object, float> d in s_destroy.ToArray())
				if (d.Value <= Time.time) { s_destroy.Remove(d); if (!d.Key.m_destroyed) DestroyNow(d.Key); }
			while (s_pendingScene >= 0) DoLoad();
			s_inFrame = false;
		}

		public static void Run(float seconds) { for (int n = (int)Math.Round(seconds * 60f); n > 0 && !quitRequested; n--) Step(); }

		public static void Reset()
		{
			foreach (GameObject go in s_objects) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
			s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroy.Clear(); s_scenes.Clear();
			s_scene = s_pendingScene = -1; s_inFrame = s_buildingScene = s_buildingAsset = false; s_time = s_unscaled = s_fixedTime = 0; s_fixedCount = 0;
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1f; Time.frameCount = 0;
			quitRequested = offline = false;
			PlayerPrefs.Clear();
			// The seed is fixed, so every run after Reset draws the same numbers, where Unity
			// picks a varying seed at start-up.
			Random.InitState(12345);
			AudioListener.volume = 1f;
			Input.Clear();
			Resources.s_cache.Clear();
		}

		public static void Tap(Vector2 screenPos)
		{
			Input.s_queue.Add(() => { Input.SetMouse(screenPos); Input.s_mouseDown = true; });
			Input.s_queue.Add(() => Input.s_mouseUp = true);
		}
		public static void Key(KeyCode key)
		{
			Input.s_queue.Add(() => Input.s_keysDown.Add(key));
			Input.s_queue.Add(() => Input.s_keysUp.Add(key));
		}
		public static void Swipe(Vector2 from, Vector2 to)
		{
			Input.s_queue.Add(() => { Input.SetMouse(from); Input.s_mouseDown = true; });
			Input.s_queue.Add(() => Input.SetMouse(to));
			Input.s_queue.Add(() => Input.s_mouseUp = true);
		}
		public static void Pause(bool paused) { foreach (MonoBehaviour mb in s_behaviours.ToArray()) if (!mb.m_destroyed) Call(mb, "OnApplicationPause", paused); }
		internal static void Quit()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray()) if (!mb.m_destroyed) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			quitRequested = true;
			Console.WriteLine("[Application] Quit");
		}

		// --- messages ---
		static MethodInfo Find(Type type, string name, int args)
		{
			(Type, string, int) key = (type, name, args);
			if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.ContainsGenericParameters) { found = m; break; }
			return s_methods[key] = found;
		}
		internal static bool Send(MonoBehaviour mb, string name, object arg)
		{
			Type t = mb.GetType();
			MethodInfo m = arg != null ? Find(t, name, 1) ?? Find(t, name, 0) : Find(t, name, 0) ?? Find(t, name, 1);
			if (m == null) return false;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (Exception e) { Log(e); }
			return true;
		}
		internal static void Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, args.Length == 0 ? null : args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (Exception e) { Log(e); }
		}
		static void Log(Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
		internal static void Message(Component c, string name) { Call(c, name); }

		static void Each(string name)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_started && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, name);
		}
		static void Starts()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_started && mb.m_awake && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) { mb.m_started = true; Call(mb, "Start"); }
		}

		// --- active state, destroy ---
		internal static void Awaken(Component c)
		{
			if (c.m_destroyed) return;
			if (!c.m_awake) { c.m_awake = true; Call(c, "Awake"); }
			if (!c.m_destroyed && (!(c is Behaviour b) || b.m_enabled) && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}
		static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray()) if (!c.m_awake) Awaken(c);
			foreach (Transform t in go.transform.m_children.ToArray()) Wake(t.gameObject);
		}
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.m_destroyed || go.activeInHierarchy != active || s_buildingScene) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (active) Awaken(c);
				else
				{
					if (c.m_awake && (!(c is Behaviour b) || b.m_enabled)) Call(c, "OnDisable");
					if (c is MonoBehaviour mb) foreach (Coroutine co in s_coroutines) if (co.owner == mb) co.done = true;
				}
			}
			foreach (Transform t in go.transform.m_children.ToArray()) if (t.gameObject.m_activeSelf) ActiveChanged(t.gameObject, active);
		}
		internal static void DestroyLater(Object o, float t) { s_destroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) { go.m_activeSelf = false; ActiveChanged(go, false); }
				foreach (Transform t in go.transform.m_children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.m_components.ToArray()) Gone(c);
				go.m_destroyed = true;
				go.transform.Detach();
				s_objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				if (c.m_awake && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.m_enabled)) Call(c, "OnDisable");
				Gone(c);
				c.gameObject.m_components.Remove(c);
			}
			else o.m_destroyed = true;
		}
		static void Gone(Component c)
		{
			if (c.m_destroyed) return;
			if (c.m_awake) Call(c, "OnDestroy");
			c.m_destroyed = true;
			if (c is MonoBehaviour mb)
			{
				s_behaviours.Remove(mb);
				s_invokes.RemoveAll(i => i.owner == mb);
				foreach (Coroutine co in s_coroutines) if (co.owner == mb) co.done = true;
			}
		}

		// --- invoke and coroutines ---
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			s_invokes.Add(new Timer { owner = mb, method = method, time = Time.time + time, rate = rate });
		}
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; break; }
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; break; }
				if (c.done) break;
				if (!more) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				c.waitFrame = Time.frameCount;
				c.waitFixed = s_fixedCount;
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
				return;
			}
			s_coroutines.Remove(c);
			foreach (Coroutine w in s_coroutines.ToArray()) if (w.wait == c && !w.done) Advance(w);
		}
		static void Resume(Predicate<Coroutine> ready)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.done || c.owner.m_destroyed) { c.done = true; s_coroutines.Remove(c); continue; }
				if (ready(c)) Advance(c);
			}
		}

		// --- Instantiate ---
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { Object copy = original.Copy(); copy.name = original.name + "(Clone)"; return copy; }
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool was = s_buildingAsset;
			s_buildingAsset = true;
			GameObject root = CopyTree(src, map);
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map);
			root.name = src.name + "(Clone)";
			s_buildingAsset = was;
			if (!was) { MakeLive(root); if (root.activeInHierarchy) ActiveChanged(root, true); }
			return original is GameObject ? root : (Object)map[original];
		}
		internal static void MakeLive(GameObject go)
		{
			go.m_asset = false;
			s_objects.Add(go);
			foreach (Component c in go.m_components) if (c is MonoBehaviour mb) s_behaviours.Add(mb);
			foreach (Transform t in go.transform.m_children) MakeLive(t.gameObject);
		}
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf; go.layer = src.layer; go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				if (n is Behaviour b) b.m_enabled = ((Behaviour)c).m_enabled;
				go.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.m_children) CopyTree(t.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}
		static readonly object Skip = new object();
		internal static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field that isn't NonSerialized or readonly is copied, private
					// ones too, while Unity's Instantiate carries over only serialized fields
					// (public or SerializeField), so other private fields start at their defaults
					// there.
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object v = CopyValue(f.GetValue(from), map);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}
		static bool Copyable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// Structs of any type pass through as they are, where Unity serializes only its own
			// types, primitives and structs marked Serializable.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			// A plain object reached twice maps to one copy, and a cycle closes on itself, where
			// Unity's serializer copies such objects by value, splitting shared references into
			// separate copies and limiting the nesting depth.
			if (map.TryGetValue(v, out object done)) return done;
			Type type = v.GetType();
			if (v is Array a)
			{
				if (!Copyable(type.GetElementType())) return Skip;
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map); copy.SetValue(e == Skip ? null : e, i); }
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (!Copyable(type.GetGenericArguments()[0])) return Skip;
				IList copy = (IList)Activator.CreateInstance(type);
				map[v] = copy;
				foreach (object e in (IList)v) { object x = CopyValue(e, map); copy.Add(x == Skip ? null : x); }
				return copy;
			}
			if (Copyable(type))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[v] = copy;
				CopyFields(v, copy, type, map);
				return copy;
			}
			return Skip;
		}
	}
}
