using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>One row of the game data's item table; price is in gems for one.</summary>
    public class ItemData
    {
        public int id;
        public string name;
        public Sprite icon;
        public int price;
    }
}
