namespace Mimenia.SDK
{
    /// <summary>The game data's locale strings; a missing key reads as itself.</summary>
    public static class Language
    {
        public static string Get(string key) => key != null && GameData.Current.locale.TryGetValue(key, out var text) ? text : key;

        public static string Get(string key, params object[] args) => string.Format(Get(key), args);
    }
}
