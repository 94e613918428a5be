using System;
using System.Collections;
using System.IO;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
/// The game's start: loads the game data and the player's save on Awake, announces the load on Start,
/// then moves the game clock on once a second. Quitting saves the player to the file it came from.
/// </summary>
public class GameStart : MonoBehaviour
{
    public string savePath;

    void Awake()
    {
        GameData.Load(Path.Combine(AppContext.BaseDirectory, "GameData.json"));
        Player.Current = Player.Active = PlayerData.Load(savePath);
    }

    void Start()
    {
        Player.Loaded(true);
        StartCoroutine(Tick());
    }

    IEnumerator Tick()
    {
        var second = new WaitForSeconds(1);
        while (true)
        {
            yield return second;
            foreach (var entity in Player.Current.Entities.GetEntities().ToList())
                entity.GetData<ComponentJobQueueData>()?.Tick();
            Player.Current.BoardQuests.Tick();
        }
    }

    void OnApplicationQuit() => PlayerData.Save(Player.Current);
}
