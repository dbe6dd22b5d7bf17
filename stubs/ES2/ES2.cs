// Easy Save 2 (ES2), a saving library that no registry serves: a small replacement written from the
// game's callers. Each value is saved as JSON (through Newtonsoft.Json) under its key, in a file of the
// folder that the setting GAME_SAVE_FOLDER names, or in memory while that setting is unset.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

public static class ES2
{
    private static readonly Dictionary<string, string> memory = new Dictionary<string, string>();
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

    private static string PathOf(string identifier)
    {
        string folder = Environment.GetEnvironmentVariable("GAME_SAVE_FOLDER");
        return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, identifier + ".json");
    }

    public static void Save<T>(T data, string identifier)
    {
        string json = JsonConvert.SerializeObject(data, settings);
        string path = PathOf(identifier);
        if (path == null)
        {
            memory[identifier] = json;
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, json);
    }

    public static bool Exists(string identifier)
    {
        string path = PathOf(identifier);
        return path == null ? memory.ContainsKey(identifier) : File.Exists(path);
    }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier)
    {
        string path = PathOf(identifier);
        if (path != null) return JsonConvert.DeserializeObject<Dictionary<TKey, TValue>>(File.ReadAllText(path), settings);
        string json;
        if (!memory.TryGetValue(identifier, out json)) throw new FileNotFoundException("Nothing is saved under " + identifier);
        return JsonConvert.DeserializeObject<Dictionary<TKey, TValue>>(json, settings);
    }

    public static void Delete(string identifier)
    {
        string path = PathOf(identifier);
        if (path == null) memory.Remove(identifier);
        else if (File.Exists(path)) File.Delete(path);
    }
}
