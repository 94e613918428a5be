using System.Collections.Generic;
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    /// <summary>A building under construction; its kind is the building it becomes.</summary>
    public class EntityBuilder : EntityBase
    {
        public BuildPack Pack = new BuildPack();

        public EntityInfo Entity => EntityData;

        public class BuildPack
        {
            /// <summary>What finishing the building costs, if anything.</summary>
            public List<Item> FinalizePrice;
        }
    }
}
