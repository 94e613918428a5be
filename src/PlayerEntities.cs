/*
 * Wraps a player's entity list with lookups by name, by type and by category.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mimenia.SDK.Entities
{
    /// <summary>The entities of a player's city.</summary>
    public class PlayerEntities
    {
        public List<EntityBase> list = new List<EntityBase>();

        /// <summary>The first entity of that kind, or null.</summary>
        public EntityBase GetEntity(string name) => list.Find(e => e.name == name);
        /// <summary>
        /// Subclasses of T match too; it returns the first match in list order, or null.
        /// </summary>
        public T GetEntity<T>() where T : EntityBase => list.OfType<T>().FirstOrDefault();
        public IEnumerable<EntityBase> GetEntities() => list;
        /// <summary>
        /// Returns a new list, so changing it leaves the player's entities untouched.
        /// </summary>
        public List<EntityBase> GetEntities(EntityCategory category) => list.FindAll(e => e.EntityData.Category == category);
        public List<T> GetEntities<T>() where T : EntityBase => list.OfType<T>().ToList();
    }
}
