// Stand-in for Unity's Resources (engine not available here): reads the Resources folder beside the binaries.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static Object LoadFile(string file)
		{
			if (s_cache.TryGetValue(file, out Object cached) && cached != null) return cached;
			string name = Path.GetFileNameWithoutExtension(file);
			Object o;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": case ".csv": case ".bytes": case ".xml": case ".json": o = new TextAsset(File.ReadAllBytes(file)); break;
				case ".prefab": return s_cache[file] = ViewLoader.Load(file, name);
				// Images, sounds, fonts and materials come back as empty objects named after the
				// file, with none of its content. Unity imports the asset's actual data.
				case ".png": case ".jpg": case ".tga": case ".psd": case ".bmp": o = Blank(typeof(Texture2D)); break;
				case ".wav": case ".mp3": case ".ogg": case ".aif": o = Blank(typeof(AudioClip)); break;
				case ".ttf": case ".otf": case ".fontsettings": o = Blank(typeof(Font)); break;
				case ".mat": o = Blank(typeof(Material)); break;
				default: return null;
			}
			o.name = name;
			return s_cache[file] = o;
		}
		static Object Blank(Type t) { return (Object)Activator.CreateInstance(t, true); }

		static Object Fit(Object o, Type type)
		{
			if (o == null || type == null || type.IsInstanceOfType(o)) return o;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string dir = Dir(Path.GetDirectoryName(path)), name = Path.GetFileName(path);
			if (dir == null) return null;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (bool exact in new[] { true, false })
				foreach (string f in files)
				{
					if (!string.Equals(Path.GetFileNameWithoutExtension(f), name, exact ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase)) continue;
					Object o = Fit(LoadFile(f), systemTypeInstance);
					if (o != null) return o;
				}
			return null;
		}
		// the folder under Resources, matched without case as Unity does
		static string Dir(string path)
		{
			string dir = Root;
			foreach (string part in path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(dir)) return null;
				string next = Path.Combine(dir, part);
				if (!Directory.Exists(next)) next = Array.Find(Directory.GetDirectories(dir), d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (next == null) return null;
				dir = next;
			}
			return Directory.Exists(dir) ? dir : null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
		static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Dir(path ?? "");
			if (dir == null) return list.ToArray();
			string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
			{
				Object o = Fit(LoadFile(f), systemTypeInstance);
				if (o != null) list.Add(o);
			}
			return list.ToArray();
		}
	}
}
