/*
 * Keeps a static list of the map objects that are enabled in the scene and reads each one's map
 * size from its entity's map-object data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>An object standing on the map.</summary>
    public class MapObject : MonoBehaviour
    {
        public static readonly List<MapObject> objectList = new List<MapObject>();
        public EntityView View;

        public Vector3 MapSize => View.Entity.GetData<ComponentMapObjectData>().MapSize;
        public Vector3 BoundingBox => MapSize;

        /// <summary>
        /// Enabling adds and disabling removes, so the list holds only objects that are currently
        /// enabled.
        /// </summary>
        void OnEnable() => objectList.Add(this);
        void OnDisable() => objectList.Remove(this);
    }
}
