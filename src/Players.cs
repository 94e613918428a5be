namespace Mimenia.SDK
{
    public static class Players
    {
        /// <summary>Leaves a visited city for the player's own.</summary>
        public static void ReturnHome()
        {
            Player.Active = Player.Current;
            Player.ActiveChanged();
        }
    }
}
