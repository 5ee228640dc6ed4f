/*
 * Stand-ins for Unity's PlayerPrefs (kept in a file, written at each change, so the next run reads
 * them), Screen, Application, QualitySettings, RenderSettings and ScreenCapture (a blank PNG of the
 * screen's size: there is no renderer). Application.genuine is always false: the stand-in is no
 * licence authority, so the game's licence check stays in force.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The environment variable naming the folder of the PlayerPrefs file; else the working directory.</summary>
        public const string FolderVariable = "UNITY_PLAYERPREFS_DIR";
        static string loadedFrom;
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Environment.GetEnvironmentVariable(FolderVariable) ?? Directory.GetCurrentDirectory(), "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (FilePath != loadedFrom)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? File.ReadAllLines(loadedFrom).Select(l => l.Split(new[] { '\t' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static string Get(string key, char type) =>
            Values.TryGetValue(key, out var v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;

        static void Set(string key, char type, string value)
        {
            Values[key] = type + " " + value;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Data");
        public static bool genuine => false;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; } = true;
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a black PNG of the screen's size, making its folder.</summary>
        public static void CaptureScreenshot(string filename)
        {
            int w = Screen.width, h = Screen.height;
            var raw = new byte[(w * 3 + 1) * h];
            var deflated = new MemoryStream();
            using (var deflate = new DeflateStream(deflated, CompressionLevel.Fastest, true)) deflate.Write(raw, 0, raw.Length);
            var zlib = new List<byte> { 0x78, 0x01 };
            zlib.AddRange(deflated.ToArray());
            zlib.AddRange(BigEndian(Adler32(raw)));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            using (var file = File.Create(filename))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                Chunk(file, "IHDR", BigEndian((uint)w).Concat(BigEndian((uint)h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
                Chunk(file, "IDAT", zlib.ToArray());
                Chunk(file, "IEND", new byte[0]);
            }
        }

        static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (var d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            return b << 16 | a;
        }

        static void Chunk(Stream file, string type, byte[] data)
        {
            var body = type.Select(c => (byte)c).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var d in body)
            {
                crc ^= d;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ crc >> 1 : crc >> 1;
            }
            foreach (var part in new[] { BigEndian((uint)data.Length), body, BigEndian(~crc) }) file.Write(part, 0, part.Length);
        }
    }
}
