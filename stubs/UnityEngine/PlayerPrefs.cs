// Stands in for UnityEngine.PlayerPrefs: one JSON file (env PLAYERPREFS, default ./PlayerPrefs.json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.json"; } }
		static Dictionary<string, object> D { get { if (data == null) Reload(); return data; } }

		// Re-reads the file, dropping unsaved changes (a restart).
		public static void Reload()
		{
			data = new Dictionary<string, object>();
			if (!File.Exists(Path)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path)))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement v = p.Value;
					if (v.ValueKind == JsonValueKind.String) data[p.Name] = v.GetString();
					else if (v.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) >= 0) data[p.Name] = v.GetSingle();
					else data[p.Name] = v.GetInt32();
				}
		}

		/// <summary>
		/// Nothing reaches the file unless this is called, whereas Unity also writes its prefs when
		/// the application quits.
		/// </summary>
		public static void Save()
		{
			using (var s = new MemoryStream())
			{
				using (var w = new Utf8JsonWriter(s, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					w.WriteStartObject();
					foreach (var kv in D)
					{
						w.WritePropertyName(kv.Key);
						if (kv.Value is string) w.WriteStringValue((string)kv.Value);
						else if (kv.Value is int) w.WriteNumberValue((int)kv.Value);
						else
						{
							string f = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture);
							w.WriteRawValue(f.IndexOfAny(new[] { '.', 'E' }) >= 0 ? f : f + ".0");
						}
					}
					w.WriteEndObject();
				}
				File.WriteAllBytes(Path, s.ToArray());
			}
		}

		static T Get<T>(string key, T defaultValue) { object v; return D.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { D[key] = value; }
		public static void SetFloat(string key, float value) { D[key] = value; }
		public static void SetString(string key, string value) { D[key] = value; }
		public static bool HasKey(string key) { return D.ContainsKey(key); }
		public static void DeleteKey(string key) { D.Remove(key); }
		public static void DeleteAll() { D.Clear(); }
	}
}
