// Stand-in for the Unity engine (UnityEngine.dll): resources from <dataPath>/Resources and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_bytes); }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }
    }

    public sealed class Resources
    {
        public static Object Load(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            string file = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] candidates = Directory.GetFiles(folder);
            Array.Sort(candidates, StringComparer.Ordinal);
            foreach (string candidate in candidates)
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(candidate), file, StringComparison.OrdinalIgnoreCase))
                {
                    Object asset = LoadFile(candidate);
                    if (asset != null)
                    {
                        asset.name = Path.GetFileNameWithoutExtension(candidate);
                        return asset;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only file headers are read here. A PNG gives a texture of its IHDR size with no pixels
        /// loaded, a JPEG gives 0x0, and OGG or MP3 clips have length 0, unlike Unity, which
        /// imports the real content.
        /// </summary>
        private static Object LoadFile(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav":
                    return new AudioClip(WavLength(File.ReadAllBytes(file)));
                case ".ogg":
                case ".mp3":
                    return new AudioClip(0f);
                case ".txt":
                case ".json":
                case ".xml":
                case ".bytes":
                case ".csv":
                    return new TextAsset(File.ReadAllBytes(file));
                case ".png":
                    byte[] png = File.ReadAllBytes(file);
                    return png.Length >= 24 ? new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) : new Texture2D(0, 0);
                case ".jpg":
                case ".jpeg":
                    return new Texture2D(0, 0);
                default:
                    return null;
            }
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        private static float WavLength(byte[] wav)
        {
            int byteRate = 0;
            for (int pos = 12; pos + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (id == "fmt " && pos + 16 <= wav.Length)
                {
                    byteRate = BitConverter.ToInt32(wav, pos + 16);
                }
                else if (id == "data")
                {
                    return byteRate > 0 ? (float)size / byteRate : 0f;
                }
                pos += 8 + size + (size & 1);
            }
            return 0f;
        }
    }

    /// <summary>
    /// Unlike Unity, which keeps prefs in platform storage and writes them on Save or on quit, each
    /// Set or DeleteKey here rewrites PlayerPrefs.json under persistentDataPath at once.
    /// </summary>
    public sealed class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions m_options = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };
        private static Store m_store;
        private static string m_file;

        private static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != m_file)
                {
                    m_file = file;
                    m_store = new Store();
                    try
                    {
                        if (File.Exists(file))
                        {
                            m_store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file), m_options) ?? new Store();
                        }
                    }
                    catch (JsonException e)
                    {
                        Debug.LogWarning("PlayerPrefs file " + file + " could not be read: " + e.Message);
                    }
                }
                return m_store;
            }
        }

        public static bool HasKey(string key)
        {
            Store data = Data;
            return data.Ints.ContainsKey(key) || data.Floats.ContainsKey(key) || data.Strings.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Data.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Data.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Data.Floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.Floats[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        private static void Remove(string key)
        {
            Store data = Data;
            data.Ints.Remove(key);
            data.Floats.Remove(key);
            data.Strings.Remove(key);
        }

        public static void Save()
        {
            Store data = Data;
            File.WriteAllText(m_file, JsonSerializer.Serialize(data, m_options));
        }
    }
}
