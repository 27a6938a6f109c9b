// Stand-in for Easy Save 3: values kept as JSON under their keys, in files under
// Application.persistentDataPath. Not Easy Save's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    const string DefaultFile = "SaveFile.es3";
    static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static void Save<T>(string key, T value)
    {
        Save(key, value, DefaultFile);
    }

    public static void Save<T>(string key, T value, string filePath)
    {
        string path = Path.Combine(Application.persistentDataPath, filePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        JsonObject file = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        file[key] = JsonSerializer.SerializeToNode(value, options);
        File.WriteAllText(path, file.ToJsonString());
    }

    // Throws when the file or the key is missing.
    public static T Load<T>(string key)
    {
        string path = Path.Combine(Application.persistentDataPath, DefaultFile);
        if (!File.Exists(path))
        {
            throw new FileNotFoundException("No save file", path);
        }
        JsonObject file = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        if (!file.ContainsKey(key))
        {
            throw new KeyNotFoundException("No key " + key + " in " + path);
        }
        return file[key].Deserialize<T>(options);
    }

    // Gives defaultValue when the file or the key is missing.
    public static T Load<T>(string key, T defaultValue)
    {
        try
        {
            return Load<T>(key);
        }
        catch (Exception e) when (e is FileNotFoundException || e is KeyNotFoundException)
        {
            return defaultValue;
        }
    }
}
