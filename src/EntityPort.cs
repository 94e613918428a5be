using Mimenia.SDK.Entities;

namespace Mimenia.SDK.Quests
{
    /// <summary>The airship's port.</summary>
    public class EntityPort : EntityBase { }
}
