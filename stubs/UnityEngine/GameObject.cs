// Stand-in for Unity's GameObject (engine not available here): active state, layer, tag, components, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true, m_asset, m_dontDestroy;
		Transform m_transform;
		/// <summary>
		/// layer and tag are plain fields here, so nothing checks the range 0 to 31 or whether the
		/// tag is defined, where Unity's setters reject both.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_asset = EngineLoop.s_buildingAsset;
			if (!m_asset) EngineLoop.s_objects.Add(this);
			AddComponent(typeof(Transform));
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_destroyed && !m_asset && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) EngineLoop.ActiveChanged(this, !was);
		}

		public Component AddComponent(Type type)
		{
			// Only m_Type0 is honoured here, where Unity also adds the second and third types that
			// a RequireComponent names.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			if (m_transform == null) m_transform = (Transform)c;
			m_components.Add(c);
			if (c is MonoBehaviour mb && !m_asset) EngineLoop.s_behaviours.Add(mb);
			if (activeInHierarchy && !EngineLoop.s_buildingScene) EngineLoop.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		internal Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); Collect(type, l, false, true); return l.ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		internal Component GetComponentInChildren(Type type, bool includeInactive) { Component[] a = GetComponentsInChildren(type, includeInactive); return a.Length > 0 ? a[0] : null; }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		internal Component[] GetComponentsInChildren(Type type, bool includeInactive) { List<Component> l = new List<Component>(); Collect(type, l, true, includeInactive); return l.ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		void Collect(Type type, List<Component> l, bool deep, bool includeInactive)
		{
			if (deep && !includeInactive && !activeInHierarchy && !m_asset) return;
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) l.Add(c);
			if (deep) foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.Collect(type, l, true, includeInactive);
		}
		static T[] Cast<T>(Component[] a) { T[] r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i]; return r; }

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineLoop.s_objects.ToArray())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && (t = t.parent) != null && t.name == parts[i]; i--) { }
				if (i < 0 && (name[0] != '/' || t.parent == null)) return go;
			}
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineLoop.s_objects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) got |= EngineLoop.Send(mb, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
