namespace Mimenia.SDK.Entities
{
    public static class CBQuestManager
    {
        /// <summary>How much more a running festival gives, e.g. 1.5 for half again.</summary>
        public static float currentFestivalMultiplier => GameData.Current.festivalMultiplier;
    }
}
