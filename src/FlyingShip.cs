using UnityEngine;

namespace Mimenia.SDK.Quests
{
    /// <summary>The airship; its state is kept with the order board.</summary>
    public class FlyingShip : MonoBehaviour
    {
        public static FlyingShip instance;

        static QuestManagerBoard Board => Player.Current.BoardQuests;
        public long ReturnTime => Board.ReturnTime;
        public bool available => Board.available;

        void Awake() => instance = this;

        public void Send() => Board.ReturnTime = Tools.Clocks.time + GameData.Current.shipTime;

        /// <summary>Brings the ship back now.</summary>
        public void SpeedUp() => Board.ReturnTime = Tools.Clocks.time;
    }
}
