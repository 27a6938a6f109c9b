// Stand-in for Easy Save 3: values kept as JSON under their keys, in files under
// Application.persistentDataPath. Not Easy Save's code.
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

    // Gives default(T) when the file or the key is missing.
    public static T Load<T>(string key)
    {
        string path = Path.Combine(Application.persistentDataPath, DefaultFile);
        if (!File.Exists(path))
        {
            return default(T);
        }
        JsonNode node = JsonNode.Parse(File.ReadAllText(path))[key];
        return node == null ? default(T) : node.Deserialize<T>(options);
    }
}
