namespace Mimenia.SDK.Entities
{
    /// <summary>The city's festival; its queue holds the running festival.</summary>
    public class Festival : EntityBase
    {
        public static Festival Instance => Player.Current.Entities.GetEntity<Festival>();
    }
}
