// Stand-in for Easy Save 2 (ES2): the static ES2 class the game saves through (Util.ES2*, XMLIO).
// Own code written from its callers. A path is "file?tag=key" (a value in a file) or "file" (the
// whole file); other query parameters (encrypt, password) are accepted and ignored. A relative file
// is resolved against Application.persistentDataPath, so "save/../language_data" lands beside the
// "save" folder. Each file is a UTF-8 JSON object {tag: value}; a value is written with its type
// through System.Text.Json (enums as numbers, byte[] as base64), so Load<T> with the type it was
// saved with gives it back. SaveRaw/LoadRaw read and write the file's bytes as they are, so a raw
// copy of a file loads back tag by tag. Like Easy Save, Load throws when the file or tag is missing.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
	{
		IncludeFields = true,
		NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
	};

	/// <summary>
	/// Writes value under the path's tag, keeping the file's other tags. Without a tag the file is
	/// replaced by the value alone (kept under the tag "").
	/// </summary>
	public static void Save<T>(T value, string path)
	{
		ES2Path p = ES2Path.Parse(path);
		JsonObject root = p.tag == null ? null : ReadObject(p.fullPath, false);
		if (root == null)
		{
			root = new JsonObject();
		}

		root[p.tag ?? string.Empty] = JsonSerializer.SerializeToNode(value, typeof(T), jsonOptions);
		WriteObject(p.fullPath, root);
	}

	public static T Load<T>(string path)
	{
		ES2Path p = ES2Path.Parse(path);
		if (!File.Exists(p.fullPath))
		{
			throw new FileNotFoundException("ES2: no file for " + path, p.fullPath);
		}

		JsonObject root = ReadObject(p.fullPath, true);
		string tag = p.tag ?? string.Empty;
		JsonNode node;
		if (!root.TryGetPropertyValue(tag, out node))
		{
			throw new KeyNotFoundException("ES2: no tag \"" + tag + "\" in " + p.fullPath);
		}

		if (node == null)
		{
			return default(T);
		}

		return node.Deserialize<T>(jsonOptions);
	}

	/// <summary>
	/// With a tag: the file exists and holds the tag. Without: the file (or folder) exists.
	/// </summary>
	public static bool Exists(string path)
	{
		ES2Path p = ES2Path.Parse(path);
		if (p.tag == null)
		{
			return File.Exists(p.fullPath) || Directory.Exists(p.fullPath);
		}

		JsonObject root = ReadObject(p.fullPath, false);
		return root != null && root.ContainsKey(p.tag);
	}

	/// <summary>
	/// With a tag: removes that tag from the file. Without: deletes the file, or the folder with
	/// everything in it. A missing file or tag is not an error.
	/// </summary>
	public static void Delete(string path)
	{
		ES2Path p = ES2Path.Parse(path);
		if (p.tag == null)
		{
			if (Directory.Exists(p.fullPath))
			{
				Directory.Delete(p.fullPath, true);
			}
			else if (File.Exists(p.fullPath))
			{
				File.Delete(p.fullPath);
			}
			return;
		}

		JsonObject root = ReadObject(p.fullPath, false);
		if (root != null && root.Remove(p.tag))
		{
			WriteObject(p.fullPath, root);
		}
	}

	/// <summary>
	/// Replaces the whole file with bytes (a tag in the path is ignored).
	/// </summary>
	public static void SaveRaw(byte[] bytes, string path)
	{
		ES2Path p = ES2Path.Parse(path);
		EnsureFolder(p.fullPath);
		File.WriteAllBytes(p.fullPath, bytes ?? new byte[0]);
	}

	/// <summary>
	/// The whole file's bytes (a tag in the path is ignored). Throws when the file is missing.
	/// </summary>
	public static byte[] LoadRaw(string path)
	{
		ES2Path p = ES2Path.Parse(path);
		return File.ReadAllBytes(p.fullPath);
	}

	/// <summary>
	/// Reads a file as a JSON object. An empty file is an empty object. A file that is not a JSON
	/// object throws when strict, else gives null (Save then starts the file afresh).
	/// </summary>
	static JsonObject ReadObject(string fullPath, bool strict)
	{
		if (!File.Exists(fullPath))
		{
			return null;
		}

		string text = File.ReadAllText(fullPath, Encoding.UTF8);
		if (text.Trim().Length == 0)
		{
			return new JsonObject();
		}

		try
		{
			JsonObject root = JsonNode.Parse(text) as JsonObject;
			if (root == null && strict)
			{
				throw new FormatException("ES2: " + fullPath + " is not a JSON object");
			}
			return root;
		}
		catch (JsonException e)
		{
			if (strict)
			{
				throw new FormatException("ES2: " + fullPath + " is not a JSON object", e);
			}
			return null;
		}
	}

	static void WriteObject(string fullPath, JsonObject root)
	{
		EnsureFolder(fullPath);
		File.WriteAllText(fullPath, root.ToJsonString(), new UTF8Encoding(false));
	}

	static void EnsureFolder(string fullPath)
	{
		string folder = Path.GetDirectoryName(fullPath);
		if (!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
	}

	/// <summary>
	/// A parsed ES2 path: the file's full path and the tag (null when the path names no tag).
	/// </summary>
	struct ES2Path
	{
		public string fullPath;
		public string tag;

		public static ES2Path Parse(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			ES2Path p = new ES2Path();
			string file = path;
			int query = path.IndexOf('?');
			if (query >= 0)
			{
				file = path.Substring(0, query);
				foreach (string pair in path.Substring(query + 1).Split('&'))
				{
					int eq = pair.IndexOf('=');
					string name = eq >= 0 ? pair.Substring(0, eq) : pair;
					if (name == "tag")
					{
						p.tag = eq >= 0 ? pair.Substring(eq + 1) : string.Empty;
					}
				}
			}

			if (!Path.IsPathRooted(file))
			{
				file = Path.Combine(Application.persistentDataPath, file);
			}
			p.fullPath = Path.GetFullPath(file);
			return p;
		}
	}
}
