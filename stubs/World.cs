// Plain stand-ins for the map's nav areas, the fence builder and the puff effects: they log the call and
// do nothing else.
using UnityEngine;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.Tools
{
    public class Map
    {
        public static Map instance = new Map();
        public static void ApplyNavArea(Vector3 box, MapObject mapObject, bool add, bool rebuild) => Debug.Log("nav area applied: " + mapObject.name);
        public void DeselectCurrentMapObject(Transform selected) => Debug.Log("deselected: " + selected.name);
    }
}

namespace Mimenia.SDK.Fences
{
    public class HouseFenceBuilder
    {
        public static HouseFenceBuilder Instance = new HouseFenceBuilder();
        public void ReBuild(int houseId) => Debug.Log("fences rebuilt");
    }
}

namespace Mimenia.SDK.Entities
{
    public static class ClickerObjectBase
    {
        public static GameObject PlayPuff(Vector3 position, string effect)
        {
            Debug.Log("puff " + effect + " at " + position);
            return new GameObject(effect);
        }
    }
}
