// Stand-in of the Easy Save 2 (ES2) save plug-in: Save, Load, LoadArray, LoadList and Exists on files under persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// A path is "file" or "file?tag=name" (other "&amp;" parameters are ignored); a relative file is
/// under Application.persistentDataPath. Each file is UTF-8 text, one entry a line:
/// tag TAB type TAB value, where a list or array value is its items joined by ",". Saving
/// replaces that tag's line and keeps the others. Loading a missing file or tag throws, as ES2 does.
/// Types: int, long, bool, float, double, string (no tabs, newlines or commas in list items), and
/// arrays and lists of them.
/// </summary>
public static class ES2
{
	const string NoTag = "";

	public static void Save<T>(T data, string path)
	{
		string file, tag;
		Parse(path, out file, out tag);
		Dictionary<string, string[]> entries = Read(file);
		string type;
		string value;
		if (data is IEnumerable && !(data is string))
		{
			List<string> items = new List<string>();
			foreach (object o in (IEnumerable)data) items.Add(Format(o));
			type = typeof(T).Name;
			value = string.Join(",", items);
		}
		else
		{
			type = typeof(T).Name;
			value = Format(data);
		}
		entries[tag] = new string[] { type, value };
		Write(file, entries);
	}

	public static T Load<T>(string path)
	{
		return (T)ParseValue(Find(path), typeof(T));
	}

	public static T[] LoadArray<T>(string path)
	{
		return LoadList<T>(path).ToArray();
	}

	public static List<T> LoadList<T>(string path)
	{
		string value = Find(path);
		List<T> list = new List<T>();
		if (value.Length == 0) return list;
		foreach (string item in value.Split(','))
		{
			list.Add((T)ParseValue(item, typeof(T)));
		}
		return list;
	}

	/// <summary>True when the file exists, and for "file?tag=name" when the file holds that tag.</summary>
	public static bool Exists(string path)
	{
		string file, tag;
		Parse(path, out file, out tag);
		if (!File.Exists(file)) return false;
		return tag == NoTag || Read(file).ContainsKey(tag);
	}

	static string Find(string path)
	{
		string file, tag;
		Parse(path, out file, out tag);
		if (!File.Exists(file)) throw new FileNotFoundException("ES2: file does not exist: " + path, file);
		Dictionary<string, string[]> entries = Read(file);
		string[] entry;
		if (!entries.TryGetValue(tag, out entry)) throw new KeyNotFoundException("ES2: tag '" + tag + "' was not found in " + path);
		return entry[1];
	}

	static void Parse(string path, out string file, out string tag)
	{
		tag = NoTag;
		file = path;
		int q = path.IndexOf('?');
		if (q >= 0)
		{
			file = path.Substring(0, q);
			foreach (string part in path.Substring(q + 1).Split('&'))
			{
				if (part.StartsWith("tag=")) tag = part.Substring(4);
			}
		}
		if (!Path.IsPathRooted(file)) file = Path.Combine(Application.persistentDataPath, file);
	}

	static Dictionary<string, string[]> Read(string file)
	{
		Dictionary<string, string[]> entries = new Dictionary<string, string[]>();
		if (!File.Exists(file)) return entries;
		foreach (string line in File.ReadAllLines(file))
		{
			string[] parts = line.Split('\t');
			if (parts.Length == 3) entries[parts[0]] = new string[] { parts[1], parts[2] };
		}
		return entries;
	}

	static void Write(string file, Dictionary<string, string[]> entries)
	{
		string dir = Path.GetDirectoryName(file);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string[]> e in entries)
		{
			lines.Add(e.Key + "\t" + e.Value[0] + "\t" + e.Value[1]);
		}
		string temp = file + ".tmp";
		File.WriteAllLines(temp, lines);
		File.Move(temp, file, true);
	}

	static string Format(object o)
	{
		if (o == null) return "";
		if (o is Enum) return Convert.ToInt64(o).ToString(CultureInfo.InvariantCulture);
		if (o is float) return ((float)o).ToString("R", CultureInfo.InvariantCulture);
		if (o is double) return ((double)o).ToString("R", CultureInfo.InvariantCulture);
		if (o is IFormattable) return ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture);
		return o.ToString();
	}

	static object ParseValue(string s, Type type)
	{
		if (type == typeof(string)) return s;
		if (type == typeof(bool)) return bool.Parse(s);
		if (type.IsEnum) return Enum.ToObject(type, long.Parse(s, CultureInfo.InvariantCulture));
		return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
	}
}
