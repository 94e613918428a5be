namespace Mimenia.SDK.QuestComponents
{
    /// <summary>A story quest, by id.</summary>
    public class QuestData
    {
        public string id;
    }
}
