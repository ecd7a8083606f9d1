// Stand-in for the Unity engine: PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object s_lock = new object();
        static Dictionary<string, object> s_values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = Read();
                }
                return s_values;
            }
        }

        static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return values;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        foreach (JsonProperty typed in p.Value.EnumerateObject())
                        {
                            switch (typed.Name)
                            {
                                case "int":
                                    values[p.Name] = typed.Value.GetInt32();
                                    break;
                                case "float":
                                    values[p.Name] = typed.Value.GetSingle();
                                    break;
                                default:
                                    values[p.Name] = typed.Value.GetString();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: " + FilePath + " could not be read: " + e.Message);
            }
            return values;
        }

        static void Set(string key, object value)
        {
            lock (s_lock)
            {
                Values[key] = value;
                // Every change is written to the file at once in this stub, unlike Unity, which
                // keeps changes in memory and writes them to disk only on Save or when the
                // application quits.
                Write();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_lock)
            {
                return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        static void Write()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in Values)
                    {
                        writer.WritePropertyName(pair.Key);
                        writer.WriteStartObject();
                        switch (pair.Value)
                        {
                            case int i:
                                writer.WriteNumber("int", i);
                                break;
                            case float f:
                                writer.WriteNumber("float", f);
                                break;
                            default:
                                writer.WriteString("string", (string)pair.Value);
                                break;
                        }
                        writer.WriteEndObject();
                    }
                    writer.WriteEndObject();
                }
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllBytes(FilePath, stream.ToArray());
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);

        public static int GetInt(string key) => Get(key, 0);

        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);

        public static float GetFloat(string key) => Get(key, 0f);

        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);

        public static string GetString(string key) => Get(key, string.Empty);

        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);

        public static bool HasKey(string key)
        {
            lock (s_lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
            {
                if (Values.Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (s_lock)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (s_lock)
            {
                Write();
            }
        }

        /// <summary>Forgets the values held in memory; the next access reads the file again.</summary>
        internal static void Reset()
        {
            lock (s_lock)
            {
                s_values = null;
            }
        }
    }
}
