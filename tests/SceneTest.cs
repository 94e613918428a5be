/*
 * Base for the scene tests: Load copies the sample save.json from the test output folder, lets a
 * test edit the player node and then the whole document, writes the result to a temporary file and
 * builds the scene from it. The other helpers reach that scene through the static current player,
 * GUI manager, time and command runner, so parallel runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scene from a copy of the sample save, edited by the test.</summary>
public abstract class SceneTest
{
    /// <summary>
    /// A temporary file for each test-class instance; Load overwrites it on every call.
    /// </summary>
    protected string savePath = Path.GetTempFileName();

    protected void Load(Action<JsonNode> edit = null, Action<JsonNode> editRoot = null)
    {
        var save = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "save.json")));
        // The player edit runs before the root edit, so a root edit sees the player changes.
        edit?.Invoke(save["player"]);
        editRoot?.Invoke(save);
        File.WriteAllText(savePath, save.ToJsonString());
        Scene.Build(savePath);
    }

    protected static Player Me => Player.Current;
    protected static T Window<T>() where T : WindowBase => GUIManager.Instance.GetWindow<T>();
    protected static void Run(string command) => Program.Run(command.Split(' '));
    protected static void Wait(float seconds) => Time.Advance(seconds);
    protected static string Text(string path) => Program.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// A path that Program.Find rejects with ArgumentException, or that yields null, counts as not
    /// shown.
    /// </summary>
    protected static bool Shown(string path)
    {
        try { return Program.Find(path) != null; }
        catch (ArgumentException) { return false; }
    }
    protected static int Count(int id) => Me.Items.ItemCount(id);
    protected static bool Opened<T>() where T : WindowBase => Window<T>().IsOpened;
    protected static JsonArray Entities(JsonNode player) => player["entities"]["list"].AsArray();
    /// <summary>
    /// First throws when no entity has the id, so a misspelled id fails the test inside Load.
    /// </summary>
    protected static JsonNode Entity(JsonNode player, string id) => Entities(player).First(e => (string)e["id"] == id);
    protected static void Remove(JsonNode player, params string[] ids) { foreach (var id in ids) Entities(player).Remove(Entity(player, id)); }
}
