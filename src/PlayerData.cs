using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Mimenia.SDK
{
    /// <summary>
    /// The save file: the player under "player", and the parts that subscribe under their own keys.
    /// A part that subscribes after the load gets its saved value at once; Save writes every part.
    /// </summary>
    public static class PlayerData
    {
        static string path;
        static Dictionary<string, JsonElement> saved = new Dictionary<string, JsonElement>();
        static readonly Dictionary<string, Func<Player, object>> parts = new Dictionary<string, Func<Player, object>>();

        public static Player Load(string file)
        {
            path = file;
            saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
            return saved["player"].Deserialize<Player>(GameData.Options);
        }

        public static void SerializationSubscribe<T>(string key, Func<Player, T> serialize, Action<Player, T> deserialize)
        {
            parts[key] = p => serialize(p);
            if (saved.TryGetValue(key, out var value))
                deserialize(Player.Current, value.Deserialize<T>(GameData.Options));
        }

        public static void Save(Player player)
        {
            var data = saved.ToDictionary(p => p.Key, p => (object)p.Value);
            data["player"] = player;
            foreach (var part in parts) data[part.Key] = part.Value(player);
            File.WriteAllText(path, JsonSerializer.Serialize(data, GameData.Options));
        }
    }
}
