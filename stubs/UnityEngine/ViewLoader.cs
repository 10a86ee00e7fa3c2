// The stand-in's reader of views (placeholder prefabs, src/Resources/<path>.prefab), one statement a line, '#' comments:
//   name <Name>                        root object's name (default: the file name)
//   <path> : Type, Type                object at path ('.' = root; missing objects on the path are made) gets these components
//   inactive <path>                    object starts inactive
//   [path:]Type.field[.field] = N      array/List field of N blank children carrying the element type; other fields: the value
//                                      (text, enum name, number, True/False, or x,y,z for a struct of floats)
//   [path:]Type.field -> path          field refers to the object at path (or its component of the field's type)
//   [path:]Type.field.list += path:Type.Method   adds new ElemType(component, "Method") to the list (NGUI EventDelegate)
// Type.field without a path is the first such component in the view (root first). Then every still-null public or
// [SerializeField] Component/GameObject field gets a blank child named after the field (one level deep), null arrays get empty ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class ViewLoader
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		internal static GameObject Load(string file, string name)
		{
			bool was = EngineLoop.s_buildingAsset;
			EngineLoop.s_buildingAsset = true;
			try
			{
				GameObject root = new GameObject(name);
				int n = 0;
				foreach (string raw in File.ReadAllLines(file))
				{
					n++;
					string line = raw.Trim();
					if (line.Length == 0 || line[0] == '#') continue;
					try { Statement(root, line); }
					catch (Exception e) { Debug.LogError(file + ":" + n + ": " + e.Message); }
				}
				foreach (Component c in root.GetComponentsInChildren<Component>(true)) Fill(c, true);
				return root;
			}
			finally { EngineLoop.s_buildingAsset = was; }
		}

		static void Statement(GameObject root, string line)
		{
			int i;
			if (line.StartsWith("name ")) root.name = line.Substring(5).Trim();
			else if (line.StartsWith("inactive ")) At(root, line.Substring(9).Trim()).m_activeSelf = false;
			else if ((i = line.IndexOf(" -> ")) > 0)
			{
				object owner = Walk(root, line.Substring(0, i), out FieldInfo f);
				GameObject target = At(root, line.Substring(i + 4).Trim());
				f.SetValue(owner, f.FieldType == typeof(GameObject) ? target : (object)Part(target, f.FieldType));
			}
			else if ((i = line.IndexOf(" += ")) > 0)
			{
				object owner = Walk(root, line.Substring(0, i), out FieldInfo f);
				string rhs = line.Substring(i + 4).Trim();
				int colon = rhs.LastIndexOf(':'), dot = rhs.LastIndexOf('.');
				Component target = Part(At(root, rhs.Substring(0, colon)), FindType(rhs.Substring(colon + 1, dot - colon - 1)));
				IList list = (IList)f.GetValue(owner);
				if (list == null) f.SetValue(owner, list = (IList)Activator.CreateInstance(f.FieldType));
				list.Add(Activator.CreateInstance(Elem(f.FieldType), target, rhs.Substring(dot + 1)));
			}
			else if ((i = line.IndexOf(" = ")) > 0)
			{
				object owner = Walk(root, line.Substring(0, i), out FieldInfo f);
				string v = line.Substring(i + 3).Trim();
				Type t = f.FieldType;
				if (t.IsArray || typeof(IList).IsAssignableFrom(t))
				{
					int count = int.Parse(v, CultureInfo.InvariantCulture);
					Type e = Elem(t);
					IList list = t.IsArray ? Array.CreateInstance(e, count) : (IList)Activator.CreateInstance(t);
					for (int k = 0; k < count; k++)
					{
						object x = Blank(owner as Component, f.Name + k, e, false);
						if (t.IsArray) list[k] = x; else list.Add(x);
					}
					f.SetValue(owner, list);
				}
				else f.SetValue(owner, Value(t, v));
			}
			else if ((i = line.IndexOf(" : ")) > 0)
			{
				GameObject go = At(root, line.Substring(0, i).Trim());
				foreach (string t in line.Substring(i + 3).Split(','))
					if (t.Trim().Length > 0) Part(go, FindType(t.Trim()));
			}
			else throw new FormatException("unknown statement: " + line);
		}

		// a string, enum, number, bool, or "x,y[,z[,w]]" for a struct built from floats (Vector3, Color...)
		static object Value(Type t, string v)
		{
			if (t == typeof(string)) return v;
			if (t.IsEnum) return Enum.Parse(t, v);
			if (t.IsPrimitive) return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			return Activator.CreateInstance(t, Array.ConvertAll(v.Split(','), x => (object)float.Parse(x, CultureInfo.InvariantCulture)));
		}

		static GameObject At(GameObject root, string path)
		{
			Transform t = root.transform;
			if (path == "." || path == "") return root.gameObject;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.Find(part);
				if (next == null) { next = new GameObject(part).transform; next.SetParent(t, false); }
				t = next;
			}
			return t.gameObject;
		}
		static Component Part(GameObject go, Type t) { return go.GetComponent(t) ?? go.AddComponent(t); }

		// "[path:]Type.f1.f2" -> the object holding the last field, that field
		static object Walk(GameObject root, string lhs, out FieldInfo field)
		{
			lhs = lhs.Trim();
			int colon = lhs.IndexOf(':');
			string[] names = lhs.Substring(colon + 1).Split('.');
			Type type = FindType(names[0]);
			object owner = colon < 0 ? (root.GetComponentInChildren(type, true) ?? root.AddComponent(type)) : Part(At(root, lhs.Substring(0, colon)), type);
			field = null;
			for (int k = 1; k < names.Length; k++)
			{
				if (field != null)
				{
					object next = field.GetValue(owner);
					if (next == null || (next is Object o && o == null)) field.SetValue(owner, next = Blank(owner as Component, field.Name, field.FieldType, false));
					owner = next;
				}
				field = FieldOf(owner.GetType(), names[k]) ?? throw new MissingFieldException(owner.GetType().Name, names[k]);
			}
			return owner;
		}

		static FieldInfo FieldOf(Type t, string name)
		{
			for (; t != null; t = t.BaseType) { FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly); if (f != null) return f; }
			return null;
		}
		static Type Elem(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }
		static bool IsPart(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		// a blank child of owner's object carrying type t (or a plain default value for other types)
		static object Blank(Component owner, string name, Type t, bool fill)
		{
			if (!IsPart(t) || owner == null) return t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(t);
			GameObject go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			if (t == typeof(GameObject)) return go;
			if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return t.IsInstanceOfType(go.transform) ? go.transform : null;
			Component c = Part(go, t);
			if (fill) foreach (Component cc in go.m_components) Fill(cc, false);
			return c;
		}

		static void Fill(Component c, bool top)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					object v = f.GetValue(c);
					if (IsPart(f.FieldType)) { if (v == null || (v is Object o && o == null)) f.SetValue(c, Blank(c, f.Name, f.FieldType, top)); }
					else if (v == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) && IsPart(Elem(f.FieldType)))
						f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(Elem(f.FieldType), 0) : Activator.CreateInstance(f.FieldType));
				}
		}

		internal static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out Type found)) return found;
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
						if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return s_types[name] = t;
				}
				// the game's assembly may not be loaded yet: load what the loaded ones reference, then look again
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					foreach (AssemblyName r in a.GetReferencedAssemblies())
						try { Assembly.Load(r); } catch (Exception) { }
			}
			throw new TypeLoadException("no component type " + name);
		}
	}
}
