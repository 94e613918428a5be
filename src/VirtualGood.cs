namespace Mimenia.SDK.IAP
{
    /// <summary>
    /// A bundle of the store: amount of item id for price, listed on a bank page; tag is the store's
    /// product id, _tag the art it shows, showBanner its badge (0: none).
    /// </summary>
    public class VirtualGood
    {
        public string page;
        public string tag;
        public string _tag;
        public int showBanner;
        public string price;
        public int amount;
        public int id;
    }
}
