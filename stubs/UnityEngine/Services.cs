// Stand-in for the engine's services: saved settings (a small text file), the log and a web
// request (a real HTTP GET through System.Net.Http).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Integers kept in a text file of "key=value" lines, read on first use and rewritten on each
    /// change. The file is $GAME_PREFS, or game.prefs in the working directory.
    /// </summary>
    public class PlayerPrefs
    {
        static string file;
        static SortedDictionary<string, int> values;

        /// <summary>The file in use; setting it drops what was read, so the next use reads it anew.</summary>
        public static string path
        {
            get
            {
                if (file == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_PREFS");
                    file = string.IsNullOrEmpty(env) ? "game.prefs" : env;
                }
                return file;
            }
            set
            {
                file = value;
                values = null;
            }
        }

        static SortedDictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new SortedDictionary<string, int>(StringComparer.Ordinal);
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v))
                            values[line.Substring(0, eq)] = v;
                    }
                }
                return values;
            }
        }

        static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(path, lines);
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public class Debug
    {
        public static void Log(object message) { Engine.Print(Convert.ToString(message)); }
        public static void LogError(object message) { Engine.Print(Convert.ToString(message)); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>
    /// Starts a GET at once on a worker, through the default proxy (HttpClient.DefaultProxy, which
    /// follows http_proxy), with a 10 s timeout. A coroutine yielding it waits until it is done;
    /// while it is pending, each frame waits up to its real 1/60 s for it, so frames keep real pace.
    /// </summary>
    public class WWW : YieldInstruction
    {
        readonly Task task;
        string failure;

        public WWW(string url)
        {
            task = Task.Run(() => Fetch(url));
        }

        async Task Fetch(string url)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    if (!response.IsSuccessStatusCode)
                        failure = ((int)response.StatusCode + " " + response.ReasonPhrase).TrimEnd();
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        /// <summary>Null while running and after a 2xx answer; else why it failed.</summary>
        public string error => task.IsCompleted ? failure : null;

        internal override bool keepWaiting => !task.Wait(TimeSpan.FromSeconds(Engine.FrameTime));
    }
}
