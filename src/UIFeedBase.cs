using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    public struct FeedUIResult
    {
        public List<ItemCraftData> Receipes;
    }

    /// <summary>
    /// A panel of recipe slots for a tapped entity; a slot is dragged over map objects (DragHandle for
    /// each) and released (ReciepeDragEnd), which ends the drag and closes the panel.
    /// </summary>
    public class UIFeedBase : WindowBase
    {
        [SerializeField] GameObject panel;
        [SerializeField] protected GUIList RecieptItems;

        protected EntityBase target;
        protected EntityBase[] targets { get; set; }
        /// <summary>Entities reached without the item in hand; null until the first is added.</summary>
        protected List<EntityBase> startQueue;
        readonly List<EntityBase> collected = new List<EntityBase>();

        public void Init(EntityBase entity)
        {
            target = entity;
            collected.Clear();
            SetTargets(entity);
            var info = new FeedUIResult();
            SetUIInfo(ref info);
            InitReciept(info.Receipes);
        }

        protected virtual void SetTargets(EntityBase entity) => targets = new[] { entity };
        protected virtual void SetUIInfo(ref FeedUIResult info) { }
        protected virtual void InitReciept(List<ItemCraftData> receipts) { }
        protected virtual bool DragHandle(GameObject mouseObject, int receipeId) => false;
        protected virtual void ReciepeDragEnd(int recipeId) => Close();

        internal void Drag(GameObject mouseObject, int receipeId) => DragHandle(mouseObject, receipeId);
        internal void DragEnd(int recipeId) => ReciepeDragEnd(recipeId);

        protected void ShowPanel() => panel.SetActive(true);

        protected void HidePanelAndItems()
        {
            panel.SetActive(false);
            RecieptItems.Clear();
        }

        protected void StartQueueAdd(EntityBase entity, Sprite missingIcon) => (startQueue ??= new List<EntityBase>()).Add(entity);
        protected void StartQueueClear() => startQueue = null;
        protected void AddInCollectedItem(EntityBase entity) => collected.Add(entity);
        protected bool IsInCollectedItem(EntityBase entity) => collected.Contains(entity);

        /// <summary>A special icon for the slot while it saws; none by default.</summary>
        protected Sprite GetSawingIcon(EntityBase entity) => null;

        /// <summary>The slots' places for one slot or two side by side.</summary>
        public static Vector3[] GetPosition(int count) => count > 1
            ? new[] { new Vector3(-60, 0, 0), new Vector3(60, 0, 0) }
            : new[] { Vector3.zero };
    }
}
