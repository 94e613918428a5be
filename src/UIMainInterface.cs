/*
 * Runs the main HUD: gem, coin and population counts, the shop's new-item badge, the city name and
 * buttons that open settings, shop, friends, bank and offer windows. Awake wires the buttons and
 * waits for the first Player.OnLoaded. Player_OnLoaded then subscribes to item, level, population
 * and name events and registers the saved vote flags, while OnLoad refreshes the panel on every
 * load. Dropping a dragged building over the storage building offers to move it into storage.
 * Level-up and rating windows open only once other windows, the tutorial and progress restrictions
 * are gone.
 */
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using Mimenia.SDK.Fences;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIMainInterface : MonoBehaviour
{
    [SerializeField] private UIItemCountSlider expSlider;
    [SerializeField] private Text peopleCount;
    [SerializeField] private PeopleIndicator tweenColor;
    [SerializeField] private Image peopleAttentionImage, peopleImage;
    [SerializeField] private Button peopleButton;
    [SerializeField] private Button settingsButton;
    [SerializeField] private Button shopButton, friendsButton;
    [SerializeField] private Button freeCrystallButton;
    [SerializeField] private Button addCrystalButton;
    [SerializeField] private Button addCoinsButton;
    [SerializeField] private Text crystalCountText;
    [SerializeField] private Text coinsCountText;
    [SerializeField] private Text itemsCountText;
    [SerializeField] private Text newItemsInShopCountText;
    [SerializeField] private Text cityNameText;
    [SerializeField] private Button renameCityButton;
    [SerializeField] public Button SpecialOfferButton;
    [SerializeField] private Text specialOfferTime;
    [SerializeField] private Button fbButton;
    [SerializeField] private Animation hideAnimation;
 
    /// <summary>
    /// Map data of the entity named Storage, looked up in Init. If that entity is missing it stays
    /// null and OnDragEnd does nothing.
    /// </summary>
    private ComponentMapObjectData storageMapObjectData;


    /// <summary>
    /// Set by OnDragStart and read by OnDragEnd and ResetObject, together with startPosition, the
    /// position at drag start.
    /// </summary>
    [HideInInspector] public Transform draggedObject;
    [HideInInspector] public Vector3 startPosition;

    /// <summary>
    /// Looked up again on every read.
    /// </summary>
    public Canvas myCanvas
    {
        get
        {
            return GetComponentInParent<Canvas>();
        }
    }

    public static UIMainInterface MainInterface = null;
    
    /// <summary>
    /// False from a level-up until a UILevelUpInterface window closes.
    /// </summary>
    [HideInInspector] public bool LvlUpWindowCompleted = true;
    public MagicButtonAnim goHomeButton;
    /// <summary>
    /// Saved under key v. Becomes true only through the vote window's callback, after which
    /// ShowVote does nothing.
    /// </summary>
    private static bool _isVote = false;
    /// <summary>
    /// Saved under key l. Set when the rating prompt is scheduled, so it is scheduled at most once
    /// per saved state.
    /// </summary>
    private static bool _isLevelShow = false;
    /// <summary>
    /// True while WaitCloseAllWindows is polling, and ShowVoteInterface does nothing while it is
    /// set.
    /// </summary>
    private bool wait = false;

    private bool uiIsShown = true;
    
    private void Init()
    {
        expSlider.Init();
        Population_OnValuesGlobalChanged();
        crystalCountText.text = Player.Current.Items.Gems.Count.ToString();
        coinsCountText.text = Player.Current.Items.Coins.Count.ToString();

        // Removing before adding keeps OnDragStart registered once, although Init runs on every
        // load of the current player.
        GameCamera.instance.OnDragStart -= OnDragStart;
        GameCamera.instance.OnDragStart += OnDragStart;

        var entity = Player.Current.Entities.GetEntity("Storage");
        if (entity == null)
            Debug.LogWarning("storageMapObjectData is not found");
        else
            storageMapObjectData = entity.GetData<ComponentMapObjectData>();


        SetCountOfNewInShop();

        ShowDaily();
    }

    /// <summary>
    /// Remembers only objects with an EntityView whose entity is neither an EntityBuilder nor a
    /// road. On any early return, draggedObject keeps its previous value.
    /// </summary>
    private void OnDragStart(Transform obj)
    {
        if (obj == null)
            return;

        EntityView view = obj.GetComponent<EntityView>();
        if (view == null)
            return;

        if(view.Entity as EntityBuilder)
            return;

        if (view.Entity.EntityData.Category == EntityCategory.Road)
            return;

        draggedObject = obj;
        startPosition = draggedObject.position;
    }

    private void OnDragEnd()
    {
        if (draggedObject == null)
            return;

        MapObject mapobj = draggedObject.GetComponent<MapObject>();
        if (mapobj == null)
            return;

        EntityBase TopObjectEntity = mapobj.View.Entity;

        if (TopObjectEntity as EntityBuilder)
            return;

        if (TopObjectEntity.EntityData.Category == EntityCategory.Road)
            return;

        if (storageMapObjectData == null)
            return;

        if (TopObjectEntity == storageMapObjectData.Entity)
            return;

        // The drop counts as over the storage when, on both x and z, the centres differ by no more
        // than the sum of the half sizes minus 0.5. For example, entity width 2 and storage width
        // 4 give a limit of 1 + 2 - 0.5 = 2.5, so an offset of 3 returns and an offset of 2
        // passes.
        var entityPosition = TopObjectEntity.ViewObjectPosition;
        var entitySize = mapobj.MapSize;
        var storagePosition = storageMapObjectData.Entity.ViewObjectPosition;
        var storageSize = storageMapObjectData.MapSize;

        if (Mathf.Abs(entityPosition.x - storagePosition.x) > (entitySize.x * 0.5f) + storageSize.x * 0.5f - 0.5f)
            return;

        if (Mathf.Abs(entityPosition.z - storagePosition.z) > (entitySize.z * 0.5f) + storageSize.z * 0.5f - 0.5f)
            return;

        UIMoveBuildingsInStorage.Show(TopObjectEntity);
    }

    private void ItemUpdate(int pId, int pCount, StatisticTag pStatisticTag)
    {
        // The balance labels are refreshed on every change. A gain also lets the rating prompt be
        // checked.
        crystalCountText.text = Player.Current.Items.Gems.Count.ToString();
        coinsCountText.text = Player.Current.Items.Coins.Count.ToString();
        if (pCount >= 0 && !_isLevelShow)
        {
            ShowVote();
        }
    }

    /// <summary>
    /// Waits one frame first. With setStartPos true, draggedObject must be set: it is moved back,
    /// the nav area is applied again for each map object with the same name, fences are rebuilt and
    /// the object is deselected. draggedObject is cleared in both cases.
    /// </summary>
    public IEnumerator ResetObject(bool setStartPos = false)
    {
        yield return null;
        if (setStartPos)
        {
            draggedObject.position = startPosition;

            foreach (MapObject mapObject in MapObject.objectList)
            {
                if (mapObject.gameObject.transform.name == draggedObject.name)
                {
                    Map.ApplyNavArea(mapObject.BoundingBox, mapObject, true, false);
                }
            }

            HouseFenceBuilder.Instance.ReBuild(-1);
            Map.instance.DeselectCurrentMapObject(draggedObject);
        }

        draggedObject = null;
    }

    private void PlayerOnOnActiveChanged(Player player)
    {
        // The FB button shows only when FB is available and the active player is the current one.
        // The shop badge and the home button sprite follow the same switch.
        ShowFBButton(Player.FBAvailible && Player.Active.IsCurrent());
        SetCountOfNewInShop();
        goHomeButton.SetSprite(player.IsCurrent());
    }

    private void OpenSettings()
    {
        UISettingsInterface.Show();
    }

    private void OpenShop()
    {
        // During a visit to another player or while the tutorial is open, the shop button takes
        // the player home instead.
        if (Player.Active.IsCurrent() && !UITutorialInterface.IsOpen())
        {
            ShopWindow.Show();
        }
        else
        {
            Players.ReturnHome();
        }
    }

    private void OpenFriends()
    {
        // Without FB, the floating text shows the level needed, taken from FBLevel.
        if (!Player.FBAvailible)
        {
            SoaringText.instance.Init(Player.FBLevel);
            return;
        }

        UIFriendsInterface.Show();
    }

    private void BuyDiamonds()
    {
        UIBank.ShowGem(StatisticTag.DIRECT_FOLLOW);
    }

    private void BuyCoins()
    {
        UIBank.ShowCoin(StatisticTag.DIRECT_FOLLOW);
    }

    public void ShowFBButton(bool active)
    {
        fbButton.gameObject.SetActive(active);
    }

    private void ShowFbQuest()
    {
        GUIManager.Instance.OpenWindow<UISuperFriendly>();
    }

    private void FreeCrystal()
    {
        TapjoyMimenia.ShowOffers();
    }

    public void RefreshOfferButton(bool enabled)
    {
        SpecialOfferButton.gameObject.SetActive(enabled);
    }

    public void UpdateOfferTime(long time)
    {
        specialOfferTime.text = Clocks.SecToTimeWithoutLetters(time);
    }

    private void Awake()
    {
        UIEventManager.needShowMainUI += NeedShowMainUi;

        MainInterface = this;
        settingsButton.onClick.AddListener(OpenSettings);
        shopButton.onClick.AddListener(OpenShop);
        friendsButton.onClick.AddListener(OpenFriends);
        addCrystalButton.onClick.AddListener(BuyDiamonds);
        addCoinsButton.onClick.AddListener(BuyCoins);
        fbButton.onClick.AddListener(ShowFbQuest);
        renameCityButton.onClick.AddListener((BillboardInterface.Show));
        freeCrystallButton.onClick.AddListener(FreeCrystal);

        peopleButton.onClick.AddListener(() =>
        {
            // At or above the limit, the max-people message opens; otherwise the hint window
            // opens.
            if (Player.Current.Population.Value >= Player.Current.Population.Limit)
            {
                NeedPeopleMessages.Instance.Show(true);
                return;
            }

            GUIManager.Instance.OpenWindow<UIHintInterface>();
        });

        SpecialOfferButton.gameObject.SetActive(false);

        GameCamera.instance.onDragEnd += OnDragEnd;

        // Player_OnLoaded removes itself on its first call, so the subscriptions it makes happen
        // only once.
        Player.OnLoaded += Player_OnLoaded;
    }

    private void Player_OnLoaded(Player player, bool isFirstLoad)
    {
        Player.OnLoaded -= Player_OnLoaded;

        Player.Current.Items.ItemsUpdatedEvent += ItemUpdate;
        PlayerExperience.LevelUpEvent += OpenLevelUpWindow;
        PlayerExperience.LevelUpEvent += LevelUpShowFBButton;
        Player.NewBuildingListUpdate += SetCountOfNewInShop;
        Player.OnActiveChanged += PlayerOnOnActiveChanged;
        Population.OnValuesDown += SetPopulation;
        CityBillboard.OnNameLoad += SetCityName;

        // Stores the two vote flags with the player's save data through Serialize and Deserialize.
        PlayerData.SerializationSubscribe<JsonObject>("vote", Serialize, Deserialize);
    }

    private void LevelUpShowFBButton()
    {
        ShowFBButton(Player.FBAvailible);
    }

    private void SetCityName(string newName)
    {
        cityNameText.text = newName;
    }

    private void SetPopulation(int i)
    {
        // A zero change is ignored. Any other value flashes the people indicator in the bad color.
        if (i == 0)
            return;

        tweenColor.StartTween(ItemPrefab.BadColor);
    }

    public void Population_OnValuesGlobalChanged()
    {
        peopleCount.text = Player.Current.Population.Value.ToString();

        int value = Player.Current.Population.Value;
        int limit = Player.Current.Population.Limit;
        // Over the limit, the count turns red at once, with the attention icon and the max-people
        // sprite.
        if (value > limit)
        {
            peopleAttentionImage.enabled = true;
            peopleCount.color = ItemPrefab.BadColor;
            peopleImage.sprite = ShopWindow.GetPriceSprite(SpritesEnum.MaxPeople);
        }
        else
        {
            peopleAttentionImage.enabled = false;

            // The people of every house under construction are added up to see whether finishing
            // them would pass the limit.
            var entities = Player.Current.Entities.GetEntities<EntityBuilder>();
            int nextCount = 0;
            foreach (EntityBuilder entityBuilder in entities)
            {
                if (entityBuilder.EntityData.Category == EntityCategory.House)
                {
                    nextCount += Population.GetPopulationInfo(entityBuilder.Entity).Value;
                }
            }

            // For example, value 40, limit 50 and two house builders of 6 people each give 52 >
            // 50. The count takes the bad color and the max-people sprite, but the attention icon
            // stays off.
            peopleCount.color = value + nextCount > limit ? ItemPrefab.BadColor : Color.white;
            peopleImage.sprite = (value + nextCount) > limit
                ? ShopWindow.GetPriceSprite(SpritesEnum.MaxPeople)
                : ShopWindow.GetPriceSprite(SpritesEnum.People);
        }
    }

    private void SetCountOfNewInShop()
    {
        // Another player's city never shows the badge.
        if (!Player.Active.IsCurrent())
        {
            newItemsInShopCountText.transform.parent.gameObject.SetActive(false);
            return;
        }

        var newCount = ShopWindow.instance.GetCountOfNew();
        // The badge's parent is shown only for a positive count, and the text is updated only
        // then.
        newItemsInShopCountText.transform.parent.gameObject.SetActive((newCount > 0));

        if (newCount > 0)
        {
            newItemsInShopCountText.text = newCount.ToString();
        }
    }

    private void OpenLevelUpWindow()
    {
        // The flag drops at once, and the level-up window is queued only after WaitCloseWindows
        // finds nothing else open.
        LvlUpWindowCompleted = false;
        WindowBase.OnClosed -= WindowBase_OnClosed;
        WindowBase.OnClosed += WindowBase_OnClosed;
        WaitCloseWindows(() =>
        {
            GUIManager.Instance.OpenWindowQueued<UILevelUpInterface>();
        });
    }

    void WindowBase_OnClosed(WindowBase window)
    {
        // Removes itself at the first closed level-up window and marks the level-up as done.
        if (window is UILevelUpInterface)
        {
            WindowBase.OnClosed -= WindowBase_OnClosed;
            LvlUpWindowCompleted = true;
        }
    }

    public void WaitCloseWindows(System.Action action, float waitTime = 0f)
    {
        StartCoroutine(WaitCloseAllWindows(action, waitTime));
    }

    /// <summary>
    /// After the optional delay, polls every frame until no window, no tutorial and no
    /// progress-window restriction remains, then runs the action.
    /// </summary>
    public IEnumerator WaitCloseAllWindows(System.Action action, float waitTime = 0f)
    {
        wait = true;
        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);
        }

        while (GUIManager.Instance.AnyWindowsOpened(true) ||
               UITutorialInterface.IsOpen() ||
               ((GameCamera.GetRestrictions() & GameCamera.Restriction.ProgressWindow) > 0))
        {
            yield return null;
        }

        wait = false;
        action.Execute();
    }

    private void Deserialize(Player player, JsonObject _jsonObject)
    {
        // Missing keys give false, so a save without vote data allows the prompt again.
        _isVote = JSONHelper.Get(_jsonObject, "v", false);
        _isLevelShow = JSONHelper.Get(_jsonObject, "l", false);
    }

    private JsonObject Serialize(Player player)
    {
        return new JsonObject
        {
            {"v", _isVote},
            {"l", _isLevelShow},
        };
    }

    public void ShowVoteInterface()
    {
        // Skipped while a WaitCloseAllWindows is pending. Otherwise the vote window is queued
        // after five seconds, and _isVote becomes true only when its callback runs.
        if (!wait)
        {
            this.CallTimeout(() =>
            {
                GUIManager.Instance.CallInQueue(() =>
                {
                    UIVoteInterface.Show(() => { _isVote = true; });
                });
            }, 5f);
        }
    }

    public void ShowDaily()
    {
        // The daily bonus and the rating prompt wait until level 4 and until no progress-window
        // restriction is active.
        if (Player.Current.level <= 3)
        {
            return;
        }

        var inRestrictions = ((GameCamera.GetRestrictions() & GameCamera.Restriction.ProgressWindow) > 0);
        if (inRestrictions)
        {
            return;
        }

        // A collected bonus queues the rating check; otherwise the bonus window is queued after
        // two seconds.
        if (UIDailyBonus.Instance.IsCollected)
        {
            GUIManager.Instance.CallInQueue(ShowVote);
        }
        else
        {
            this.CallTimeout(() => { GUIManager.Instance.OpenWindowQueued<UIDailyBonus>(); }, 2f);
        }
    }

    public static void ShowVote()
    {
        // Needs no earlier vote, level 6 or more and at least 10 experience. It relies on
        // MainInterface being set.
        if (_isVote)
        {
            return;
        }

        if (Player.Current.level < 6)
        {
            return;
        }

        if (!_isLevelShow)
        {
            if (Player.Current.Items.Experience.Count < 10)
            {
                return;
            }

            _isLevelShow = true;
            MainInterface.ShowVoteInterface();
        }
    }

    private void NeedShowMainUi(bool show)
    {
        // A repeated request is ignored while its animation is playing. A request for the other
        // state stops the current clip, so hiding can cut a half-played show.
        if (hideAnimation.isPlaying && uiIsShown == show)
            return;

        uiIsShown = show;
        
        hideAnimation.Stop();
        hideAnimation.Play(show ? "showMain" : "hideMain");
    }
    
    private void OnLoad(Player _player, bool _isFirstLoad)
    {
        // Runs on every load while the panel is enabled. Init, which reads the current player's
        // data, runs only when the loaded player is the current one.
        PlayerOnOnActiveChanged(_player);

        if (_player.IsCurrent())
            Init();
    }
    
    private void OnEnable()
    {
        Player.OnLoaded += OnLoad;
    }

    private void OnDisable()
    {
        Player.OnLoaded -= OnLoad;
    }

    // The static events outlive this panel, so a destroyed panel takes its handlers off them.
    private void OnDestroy()
    {
        UIEventManager.needShowMainUI -= NeedShowMainUi;
        Player.OnLoaded -= Player_OnLoaded;
        Player.Current.Items.ItemsUpdatedEvent -= ItemUpdate;
        PlayerExperience.LevelUpEvent -= OpenLevelUpWindow;
        PlayerExperience.LevelUpEvent -= LevelUpShowFBButton;
        Player.NewBuildingListUpdate -= SetCountOfNewInShop;
        Player.OnActiveChanged -= PlayerOnOnActiveChanged;
        Population.OnValuesDown -= SetPopulation;
        CityBillboard.OnNameLoad -= SetCityName;
        WindowBase.OnClosed -= WindowBase_OnClosed;
    }
}
/// <summary>
/// Explains a population shortage next to the shop. Show closes the shop, waits half a second and
/// for all windows to close, and then the chosen Init reopens the shop on a category and opens this
/// window.
/// </summary>
public class NeedPeopleMessages : WindowBase
{
    [SerializeField] private Button closeButton;
    [SerializeField] private Button okButton;
    [SerializeField] private Text titleText, desText;
    [SerializeField] private Image peopleImage;
    [SerializeField] private Image houseImage;
    /// <summary>
    /// Index 0 is used by the max-people message and index 1 by the work message.
    /// </summary>
    [SerializeField] private Sprite[] houseSprite = new Sprite[2];
    private const string MaxPeopleTitleLocale = "maxPeopleLocale";
    private const string MaxPeopleTextLocale = "maxPeopleTextLocale";

    private const string WorkPeopleTitleLocale = "workPeopleLocale";
    private const string WorkPeopleTextLocale = "workPeopleTextLocale";
    
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public static NeedPeopleMessages Instance { get; set; }

    /// <summary>
    /// Opens the shop on houses before opening this window and filling in the work texts.
    /// </summary>
    public void InitWork()
    {
        ShopWindow.Show(EntityCategory.House);

        Open();

        titleText.text = Language.Get(WorkPeopleTitleLocale);
        desText.text = Language.Get(WorkPeopleTextLocale);
        peopleImage.sprite = ShopWindow.GetPriceSprite(SpritesEnum.People);
        houseImage.sprite = houseSprite[1];
    }

    /// <summary>
    /// Same as InitWork, but opens the shop on the bonus category with the max-people texts.
    /// </summary>
    public void InitMax()
    {
        ShopWindow.Show(EntityCategory.Bonus);

        Open();
        titleText.text = Language.Get(MaxPeopleTitleLocale);
        desText.text = Language.Get(MaxPeopleTextLocale);
        peopleImage.sprite = ShopWindow.GetPriceSprite(SpritesEnum.MaxPeople);
        houseImage.sprite = houseSprite[0];
    }

    public void Show(bool max)
    {
        WindowBase.Close<ShopWindow>();
        if (max)
        {
            UIMainInterface.MainInterface.WaitCloseWindows(InitMax, 0.5f);
        }
        else
        {
            UIMainInterface.MainInterface.WaitCloseWindows(InitWork, 0.5f);
        }
    }

    public override void OnOpen()
    {
        // The listeners are added on each open and removed in OnClose, so they never pile up
        // across openings.
        okButton.onClick.AddListener(() => Close());
        closeButton.onClick.AddListener(() => Close());
        base.OnOpen();
    }

    public override void OnClose()
    {
        okButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        base.OnClose();
    }
}
