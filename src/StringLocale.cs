namespace Mimenia.SDK
{
    /// <summary>A locale key set in the inspector.</summary>
    public class StringLocale
    {
        public string Tag;
    }
}
