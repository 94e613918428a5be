using System.Collections.Generic;

namespace Mimenia.SDK.IAP
{
    /// <summary>The store catalogue, from the game data.</summary>
    public static class BankBundles
    {
        public static List<VirtualGood> list => GameData.Current.bank;
    }
}
