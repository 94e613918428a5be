using System.Text.Json.Serialization;
using Mimenia.SDK.Quests;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>A thing on the city map, as the save holds it; its kind comes from the game data by name.</summary>
    [JsonDerivedType(typeof(EntityBuilder), "builder")]
    [JsonDerivedType(typeof(EntityGarbage), "garbage")]
    [JsonDerivedType(typeof(EntityPort), "port")]
    [JsonDerivedType(typeof(Festival), "festival")]
    public class EntityBase : IJsonOnDeserialized
    {
        public string id;
        public string name;
        public float x, z;
        public ComponentJobQueueData queue;

        [JsonIgnore] public GameObject ViewGameObject;
        ComponentMapObjectData map;

        public EntityInfo EntityData => GameData.Current.entities.Find(e => e.name == name);
        public Vector3 ViewObjectPosition => ViewGameObject.transform.position;

        /// <summary>The entity's component of that type, or null.</summary>
        public T GetData<T>() where T : class => map as T ?? queue as T;

        public static implicit operator bool(EntityBase entity) => !ReferenceEquals(entity, null);

        void IJsonOnDeserialized.OnDeserialized()
        {
            map = new ComponentMapObjectData { Entity = this };
            if (queue != null) queue.Entity = this;
        }
    }
}
