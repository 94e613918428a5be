using System;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>The city's name board; announces the name on load and when it changes.</summary>
    public class CityBillboard : MonoBehaviour
    {
        public static CityBillboard Instance;
        public static event Action<string> OnNameLoad;

        void Awake() => Instance = this;
        void OnEnable() => Player.OnLoaded += Loaded;
        void OnDisable() => Player.OnLoaded -= Loaded;

        void Loaded(Player player, bool firstLoad) => OnNameLoad?.Invoke(player.cityName);

        /// <summary>Keeps the current name when the new one is empty or only spaces.</summary>
        public void SetCityName(string cityName)
        {
            if (string.IsNullOrWhiteSpace(cityName)) return;
            Player.Current.cityName = cityName;
            OnNameLoad?.Invoke(cityName);
        }
    }
}
