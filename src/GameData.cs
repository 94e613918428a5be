/*
 * Loads the shipped game data from JSON into the static Current and supplies the shared serializer
 * options used for it and for the save. Public fields are read directly because IncludeFields is
 * on; enums travel as their names and sprites as sprite names. Clone makes an independent copy
 * through a serialize-then-deserialize round trip with the same options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Mimenia.SDK.Entities;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// The game data file that ships beside the scripts: items, entity kinds, bank bundles, locale
    /// strings, quest templates, prices and levels.
    /// </summary>
    public class GameData
    {
        public static GameData Current;

        /// <summary>
        /// Case-insensitive matching lets the file's keys differ in case from the field names;
        /// read-only properties, such as computed ones, are left out when writing.
        /// </summary>
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            IgnoreReadOnlyProperties = true,
            PropertyNameCaseInsensitive = true,
            WriteIndented = true,
            Converters = { new JsonStringEnumConverter(), new SpriteConverter() },
        };

        /// <summary>
        /// gems, coins and experience are item ids; PlayerItems reads them to find those items.
        /// </summary>
        public int gems, coins, experience, fbLevel, secondsPerGem;
        public int[] levels;
        public int appearLevel, regenTime, shipTime;
        public int maxCarQuests, deliverySpeedUp, deliveryTime, deleteTime;
        public int festivalSpeedUp, addedFestivalTime;
        public float festivalMultiplier;
        public List<ItemData> items;
        public List<EntityInfo> entities;
        public List<VirtualGood> bank;
        public Dictionary<string, string> locale;
        public List<CarQuestInfo> carQuests;
        public List<QuestInfo> boardQuests;

        /// <summary>
        /// Replaces Current outright, and everything that reads GameData.Current depends on it, so
        /// this must run before any of that code.
        /// </summary>
        public static void Load(string path) => Current = JsonSerializer.Deserialize<GameData>(File.ReadAllText(path), Options);

        /// <summary>A fresh copy of a template.</summary>
        public static T Clone<T>(T template) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(template, Options), Options);

        /// <summary>
        /// Sprites travel as names: reading builds a new Sprite from the string, and writing keeps
        /// only value.name.
        /// </summary>
        class SpriteConverter : JsonConverter<Sprite>
        {
            public override Sprite Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) => new Sprite(reader.GetString());
            public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions options) => writer.WriteStringValue(value.name);
        }
    }
}
