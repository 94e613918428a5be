/*
 * A feed-style panel for garbage entities. Opening it requires a player level and, optionally, a
 * quest in progress or complete. The required item is offered as the only recipe. Dragging over
 * garbage of the same category that needs the same item collects it, or queues it for paid
 * collection. Ending the recipe drag pays once for the whole queue and collects every queued
 * target when payment succeeds.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.QuestComponents;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGarbageInterface : UIFeedBase
{
    public bool IsQuestRequired;
    public QuestData QuestRequired;
    public StringLocale OnBlockedMessage;

    [SerializeField]
    protected int levelRequired = 1;

    bool isFirst;

    int itemId;

    protected override bool TryOpen()
    {
        if (Player.Current.level < levelRequired)
        {
            // With the level too low, floating text shows the required level and the panel stays
            // shut.
            SoaringText.instance.Init(levelRequired, 1);
            return false;
        }

        if (IsQuestRequired)
        {
            if (!Player.Current.Quests.IsPlayingOrComplete(QuestRequired))
            {
                // The blocked message is formatted with levelRequired even though this branch
                // checks the quest.
                SoaringText.instance.Init(Language.Get(OnBlockedMessage.Tag, levelRequired.ToString()));
                return false;
            }
        }

        return true;
    }

    protected override bool DragHandle(GameObject _mouseObject, int receipeId)
    {
        var target = CheckGarbage(_mouseObject);

        // Until the first collect, only the entity stored as this panel's target is accepted;
        // after that, any matching garbage is.
        if(isFirst && target != null && this.target != target)
            return false;

        if (target != null)
        {
            isFirst = false;

            HidePanelAndItems();

            // When Collect fails, the entity is queued with the required item's icon for paid
            // collection. Either way it is marked collected, so CheckGarbage skips it afterwards.
            if (!target.Collect())
            {
                StartQueueAdd(target, target.ItemRequired.icon);
            }

            AddInCollectedItem(target);
        }

        return false;
    }

    protected override void ReciepeDragEnd(int _recipeID)
    {
        if (startQueue != null)
        {
            // One Item of the recipe with a count equal to the queue length; three queued entities
            // mean paying for 3.
            var item = new Item(ItemDatabase.instance[_recipeID], startQueue.Count);

            var _targets = startQueue;
            Payment.Pay(new List<Item>() { item }, StatisticTag.on_склад_product, () => 
                {
                    // Each queued entity is collected, with true passed, only inside the success
                    // callback; the queue is cleared right after the call in any case.
                    foreach (EntityCollectable t in _targets)
                        t.Collect(true);
                },
                null,
                startQueue[0].ViewGameObject);


            StartQueueClear();
        }
        base.ReciepeDragEnd(_recipeID);
    }

    protected override void InitReciept(List<ItemCraftData> receipts)
    {
        int i = -1;
        // Uses the two-slot layout for more than one recipe and the one-slot layout otherwise;
        // recipes beyond the returned positions keep their default position.
        var rects = receipts.Count > 1 ? UIFeedBase.GetPosition(2) : UIFeedBase.GetPosition(1);

        foreach (var receipt in receipts)
        {
            DragItemPrefab drag = RecieptItems.getElement(++i, true, true).GetComponent<DragItemPrefab>();

            var sawingIcon = GetSawingIcon(target);
            var recieptIcon = receipt.Item.Data.icon;
            var id = receipt.Item.id;

            // The sawing icon, when non-null, takes priority over the recipe item's icon.
            drag.InitGarbage(sawingIcon ?? recieptIcon, target.EntityData.Category, Player.Current.Items.ItemCount(id), null, true, id);

            if (i < rects.Length)
            {
                drag.transform.localPosition = rects[i];
            }
        }

        switch (target.EntityData.Category)
        {
            case EntityCategory.Farm:
            case EntityCategory.Factory:
            case EntityCategory.SpechialFactory:

                UIEventManager.OnProducerDragStart.Execute(target);

                break;
        }
    }

    /// <summary>
    /// A match needs the same view object, an entity not yet collected, and a required item id
    /// equal to the one recorded for this panel.
    /// </summary>
    EntityGarbage CheckGarbage(GameObject _object)
    {
        foreach (var target in targets)
        {
            if (target.ViewGameObject == _object && !IsInCollectedItem(target))
            {
                var t = (EntityGarbage)target;
                if (itemId == t.ItemRequired.id)
                {
                    return t;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The tapped entity goes first at index 0, followed by the other entities of its category;
    /// isFirst then restricts the first drag to it.
    /// </summary>
    protected override void SetTargets(EntityBase _entity)
    {
        var _entities = Player.Current.Entities.GetEntities(_entity.EntityData.Category);

        targets = new EntityBase[_entities.Count];

        _entities.Remove(_entity);
        targets[0] = _entity;

        for (int i = 0; i < _entities.Count; i++)
        {
            targets[i + 1] = _entities[i];
        }

        isFirst = true;
    }

    protected override void SetUIInfo(ref FeedUIResult _info)
    {
        var item = (EntityGarbage)target;

        // Stored so that CheckGarbage accepts only garbage needing this same item.
        itemId = item.ItemRequired.id;

        _info.Receipes = new List<ItemCraftData>() { new ItemCraftData(item.ItemRequired) };

        ShowPanel();
    }

    public static void Show(EntityBase entity)
    {
        GUIManager.Instance.GetWindow<UIGarbageInterface>().Open();
        // Open comes before Init, so the window is active when it is filled for the entity.
        GUIManager.Instance.GetWindow<UIGarbageInterface>().Init(entity);
    }
}
