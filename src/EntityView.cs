using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>The map object's link to its entity.</summary>
    public class EntityView : MonoBehaviour
    {
        public EntityBase Entity;
    }
}
