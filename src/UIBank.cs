/*
 * A bank window that lists the bundles of one currency page. ShowPage, ShowGem and ShowCoin fetch
 * the window from GUIManager and call showPage. showPage opens the window, records the statistic
 * tag, refreshes every page tab and loads the page whose itemId matches. Loading filters
 * BankBundles.list by page name and fills the GUIList one BankItem at a time with staggered
 * delays. Each item uses the current page's icon and its tag-matched prefab. Purchases go through
 * the static Buy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.IAP;

[Serializable]
class BankPage
{
    public string pageName;
    public string titleLocaleKey;
    public TabItem button;
    [Id(typeof(ItemDatabase))]
    public int itemId;
    public Sprite icon;
    public UIBank.Link[] prefabs;

    public BankPage() { }

    public BankPage(string _name, string _key, int _itemId, TabItem _button, Sprite _icon, UIBank.Link[] _prefabs)
    {
        pageName = _name;
        titleLocaleKey = _key;
        itemId = _itemId;
        button = _button;
        icon = _icon;
        prefabs = _prefabs;
    }

    /// <summary>
    /// Scans from the last link to the first, so when two links share a tag the later one wins;
    /// returns null if no tag matches.
    /// </summary>
    public GameObject GetPrefab(string _bundleTag)
    {
        for(int i = prefabs.Length - 1; i >= 0; i--)
        {
            if (prefabs[i].Tag == _bundleTag)
                return prefabs[i].Prefab;
        }

        return null;
    }
}

public class UIBank : WindowBase
{
    [SerializeField]
    private BankPage[] pages;
    [SerializeField]
    private GUIList items;

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private GameObject[] badges;
    /// <summary>
    /// Static and shared: showPage sets it, and the loading coroutine reads it for every item.
    /// </summary>
    static BankPage curPage = null;

    public static UIBank instance;
    public static StatisticTag statisticTag;

    void LoadItems(string page)
    {
        var bundles = BankBundles.list.FindAll(vg => vg.page.Equals(page));

        // Cancels any fill still running, so switching pages mid-load doesn't mix items from two
        // pages.
        StopAllCoroutines();
        StartCoroutine(LoadItemCoroutine(bundles));
    }

    IEnumerator LoadItemCoroutine(List<VirtualGood> _bundles)
    {
        int i = 0;

        items.Clear();

        yield return null;

        float prevDelay = 0f;

        for(i = 0; i < _bundles.Count; i++)
        {
            var bundle = _bundles[i];

            BankItem bi = (BankItem)items.GetItem(null);

            // The badge is picked by casting showBanner to byte and using it as an index into
            // badges. A null entry there means the item gets no badge.
            bi.Init(i, bundle, curPage.icon, curPage.GetPrefab(bundle._tag), badges[(byte)bundle.showBanner], bundle.price, bundle.amount);

            float delay = GUIItemAnimDelay.GetDelayForIndex(i);
            // Waits only the difference from the previous delay, so item i appears
            // GetDelayForIndex(i) after the fill starts; for example, delays of 0.1 and 0.25 give
            // waits of 0.1 and then 0.15.
            yield return new WaitForSeconds(delay - prevDelay);
            prevDelay = delay;
        }
    }

    /// <summary>
    /// Finds the page whose itemId equals the bundle's id, then the prefab by the bundle's _tag;
    /// returns null when no page matches.
    /// </summary>
    public static GameObject GetPrefab(VirtualGood _bundle)
    {
        var ui = GUIManager.Instance.GetWindow<UIBank>();

        foreach(var b in ui.pages)
        {
            if (b.itemId == _bundle.id)
            {
                return b.GetPrefab(_bundle._tag);
            }
        }

        return null;
    }

    protected override void Awake()
    {
        instance = this;

        base.Awake();
    }

    public static void ShowPage(int _itemId, Mimenia.SDK.Plugins.StatisticTag _statisticTag)
    {
        var ui = GUIManager.Instance.GetWindow<UIBank>();

        ui.showPage(_itemId, _statisticTag);
    }

    public static void ShowGem(Mimenia.SDK.Plugins.StatisticTag _statisticTag)
    {
        ShowPage(Player.Current.Items.Gems.id, _statisticTag);
    }

    public static void ShowCoin(Mimenia.SDK.Plugins.StatisticTag _statisticTag)
    {
        ShowPage(Player.Current.Items.Coins.id, _statisticTag);
    }

    public void showPage(int _itemId, Mimenia.SDK.Plugins.StatisticTag _statisticTag)
    {
        this.Open();
        statisticTag = _statisticTag;

        // Going from the end means that, if several pages share the itemId, the lowest-index match
        // is handled last. Its LoadItems call stops the earlier fills and it ends up as curPage.
        for (int i = pages.Length - 1; i >= 0; i--)
        {
            BankPage page = pages[i];

            // Passes the one-argument showPage as the tab callback, so a tab click reloads with
            // the on_open tag.
            page.button.Init(page.icon, page.pageName, page.itemId == _itemId, page.itemId, showPage);

            if (page.itemId == _itemId)
            {
                curPage = page;

                LoadItems(page.pageName);
                this.titleText.text = Language.Get(page.titleLocaleKey);
            }
        }
    }

    public void showPage(int pItemID)
    {
        this.showPage(pItemID, StatisticTag.on_open);
    }

    public static void Buy(VirtualGood bundle)
    {
        if (bundle == null)
        {
            Debug.LogError("Bundle do not exists");
            return;
        }

        // The purchase uses the bundle's tag property, not the _tag field used for prefab lookup.
        IAPWrapper.Purchase(bundle.tag);
    }

    [Serializable]
    public class Link
    {
        public string Tag;
        public GameObject Prefab;
    }
}
