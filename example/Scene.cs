// The engine's part: builds the scene the way Unity would load it, with every window under GUIManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scene
{
    /// <summary>
    /// Holds every parentless object that Make creates. Build destroys and clears them, and Program
    /// looks objects up here by name.
    /// </summary>
    public static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Non-public instance fields are included so that private [SerializeField] members are
    /// reached.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>Unloads the previous scene, loads the save and runs the first frame.</summary>
    public static void Build(string savePath)
    {
        // The previous scene's roots are destroyed and forgotten before anything new is made.
        foreach (var root in roots) Object.Destroy(root);
        roots.Clear();
        // savePath is set in init, which runs before the object is activated.
        Make<GameStart>("Game", null, s => s.savePath = savePath);
        Make<GameCamera>("GameCamera");
        Make<SoaringText>("SoaringText", null, s => s.Hide());
        // Entities are read from Player.Current only after the Game object, with its save path,
        // has been activated.
        foreach (var entity in Player.Current.Entities.GetEntities())
        {
            // Each entity gets a view named by its id, with a MapObject pointing back to it,
            // placed at its x and z on the ground plane; the entity keeps a reference to its view
            // object.
            var view = Make<EntityView>(entity.id, null, v => v.Entity = entity);
            view.gameObject.AddComponent<MapObject>().View = view;
            view.transform.position = new Vector3(entity.x, 0, entity.z);
            entity.ViewGameObject = view.gameObject;
        }
        Make<DeliveryStation>("DeliveryStation");
        Make<FlyingShip>("FlyingShip");
        // The new-items count text is moved under a holder named newItemsBadge.
        Nest(Make<UIMainInterface>("UIMainInterface"), "newItemsInShopCountText", "newItemsBadge");
        Make<CityBillboard>("CityBillboard");
        PoolManager.Pools["particles"] = new SpawnPool();
        var gui = Make<GUIManager>("GUIManager").transform;
        // Each WindowBase subclass in the SDK assembly becomes one child of GUIManager, named
        // after its type and finished by SetScene.
        foreach (var type in typeof(WindowBase).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(WindowBase))))
            Make(type, type.Name, gui, SetScene);
        Time.Advance(Time.deltaTime);
    }

    static void SetScene(Component window)
    {
        if (window is ShopWindow) Set(window, "priceSprites", Sprites<SpritesEnum>());
        if (window is UIOrdersInterface orders) Nest(orders.detailPanel, "timeText", "timer");
        if (window is UIInfo info) info.ButtonSprites = Sprites<UIInfo.ButtonType>();
        if (!(window is UIBank bank)) return;
        // Two bank pages, gems and coins, are built. Each gets a tab made under the bank, its
        // currency's item icon, and one link per catalogue bundle on that page, whose prefab is
        // placeholder art named by the bundle's tag.
        var pages = new[] { ("gems", GameData.Current.gems), ("coins", GameData.Current.coins) }.Select(p => new BankPage(p.Item1, "bank_" + p.Item1, p.Item2,
            (TabItem)Make(typeof(TabItem), p.Item1 + "Tab", bank.transform), ItemDatabase.instance[p.Item2].icon,
            BankBundles.list.Where(b => b.page == p.Item1).Select(b => new UIBank.Link { Tag = b._tag, Prefab = Art(b._tag) }).ToArray()));
        Set(bank, "pages", pages.ToArray());
        // The badges array starts with null at index 0, followed by the two placeholder badges.
        Set(bank, "badges", new[] { null, Art("badge_best"), Art("badge_popular") });
    }

    public static T Make<T>(string name, Transform parent = null, Action<T> init = null) where T : Component =>
        (T)Make(typeof(T), name, parent, c => init?.Invoke((T)c));

    /// <summary>An object with that component, its serialized references filled, then activated.</summary>
    static Component Make(Type type, string name, Transform parent, Action<Component> init = null)
    {
        var go = new GameObject(name);
        // The object stays inactive while its component is added, filled and initialised, so it
        // wakes only once those references are set.
        go.SetActive(false);
        if (parent == null) roots.Add(go);
        else go.transform.SetParent(parent);
        var component = go.AddComponent(type);
        Fill(component);
        init?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// Gives each empty serialized reference a child object named after the field (a GUIList gets its
    /// element prefab), and each missing sprite a placeholder named after the field.
    /// </summary>
    static void Fill(Component component)
    {
        // The walk goes from the concrete type up to MonoBehaviour, which is excluded;
        // DeclaredOnly visits each field once, with the type that declares it.
        for (var t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                // Only the fields Unity would serialize are considered: public or
                // [SerializeField], and not [HideInInspector].
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))) continue;
                if (f.GetValue(component) is Sprite[] sprites)
                    for (int i = 0; i < sprites.Length; i++) sprites[i] ??= new Sprite(f.Name + i);
                // Any field that already holds a value is kept as it is.
                if (f.GetValue(component) != null) continue;
                if (f.FieldType == typeof(Sprite)) f.SetValue(component, new Sprite(f.Name));
                else if (f.FieldType == typeof(GameObject)) f.SetValue(component, Child(component, f.Name));
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    var child = Child(component, f.Name);
                    // A field type that RectTransform can be assigned to, such as Transform, gets
                    // the child's transform instead of a new component.
                    var value = f.FieldType.IsAssignableFrom(typeof(RectTransform)) ? child.transform : child.AddComponent(f.FieldType);
                    // A GUIList's element prefab is chosen by its owner and field through
                    // ElementOf.
                    if (value is GUIList list) list.prefab = Prefab(ElementOf(component, f.Name));
                    // Added scripts are filled in turn, so nested references get children as well.
                    if (value is MonoBehaviour) Fill(value);
                    f.SetValue(component, value);
                }
            }
    }

    /// <summary>One placeholder sprite for each value of the enum, named after it.</summary>
    static Sprite[] Sprites<TEnum>() where TEnum : struct, Enum => Enum.GetNames<TEnum>().Select(n => new Sprite(n)).ToArray();

    /// <summary>A placeholder picture.</summary>
    static GameObject Art(string name)
    {
        var art = new GameObject(name);
        art.AddComponent<Image>().sprite = new Sprite(name);
        return art;
    }

    /// <summary>Puts the object of a field inside a holder of its own, where the script expects one.</summary>
    static void Nest(Component owner, string field, string holder)
    {
        // The field may be non-public; its object is moved under a new child of the owner.
        var target = ((Component)owner.GetType().GetField(field, Fields).GetValue(owner)).transform;
        var parent = Child(owner, holder).transform;
        target.SetParent(parent);
    }

    static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject Prefab(Type[] types)
    {
        // The prefab is named after its first type and left inactive, with each component filled.
        var prefab = new GameObject(types[0].Name);
        prefab.SetActive(false);
        foreach (var type in types)
        {
            var component = prefab.AddComponent(type);
            if (component is MonoBehaviour) Fill(component);
        }
        return prefab;
    }

    /// <summary>
    /// The first matching arm wins, so (UICarQuests, "CarQuestItems") must stay above (UICarQuests,
    /// _). Any other owner gets ItemPrefab.
    /// </summary>
    static Type[] ElementOf(Component owner, string field) => (owner, field) switch
    {
        (UIBank, _) => new[] { typeof(BankItem), typeof(Button) },
        (TaskPanel, _) => new[] { typeof(TaskItem) },
        (UICarQuests, "CarQuestItems") => new[] { typeof(CarQuestItem) },
        (UICarQuests, _) => new[] { typeof(DeliveryItemPrefab) },
        (UINeedBuyItem, _) => new[] { typeof(BuyItemPrefab) },
        (UINeedItem, _) => new[] { typeof(ClickableItemPrefab) },
        (UIOrdersInterface, _) => new[] { typeof(UIOrderItem) },
        (UIOrderDetailPanel, "needList") => new[] { typeof(UIOrderTaskItem) },
        (UIInfo, "Buttons") => new[] { typeof(UIInfoButton) },
        (UIFeedBase, _) => new[] { typeof(GUIItem), typeof(DragItemPrefab) },
        _ => new[] { typeof(ItemPrefab) },
    };

    public static void Set(object target, string field, object value)
    {
        // Base types are walked one by one because DeclaredOnly does not return a field declared
        // further up.
        for (var t = target.GetType(); ; t = t.BaseType)
        {
            var f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (f == null) continue;
            f.SetValue(target, value);
            return;
        }
    }
}
