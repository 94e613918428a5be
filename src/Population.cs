using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK
{
    /// <summary>People living in the city (Value) and how many it can hold (Limit).</summary>
    public class Population
    {
        public static event Action<int> OnValuesDown;

        public int Value;
        public int Limit;

        /// <summary>What one building of that kind adds.</summary>
        public static Population GetPopulationInfo(EntityInfo entity) => new Population { Value = entity.people, Limit = entity.limit };

        /// <summary>Buildings under construction add nothing yet.</summary>
        internal static Population Of(IEnumerable<EntityBase> entities)
        {
            var sum = new Population();
            foreach (var entity in entities)
            {
                if (entity is EntityBuilder) continue;
                sum.Value += entity.EntityData.people;
                sum.Limit += entity.EntityData.limit;
            }
            return sum;
        }
    }
}
