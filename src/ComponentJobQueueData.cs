using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// An entity's job queue: the head runs, counted down once a second by Tick; at zero its item goes to
    /// the player and the next job begins.
    /// </summary>
    public class ComponentJobQueueData
    {
        public int slots = 1;
        public Queue<EntityJob> jobs = new Queue<EntityJob>();
        [JsonIgnore] public EntityBase Entity;

        public event Action<ComponentJobQueueData, EntityJob> OnProduceUpdate;
        public event Action<ComponentJobQueueData, EntityJob> OnProduceBegin;
        public event Action<ComponentJobQueueData, EntityJob> OnProduceFinish;

        public int GetQueueSlots() => slots;
        public EntityJob GetCurrentJob() => jobs.Count > 0 ? jobs.Peek() : null;
        public Queue<EntityJob> GetJobs() => jobs;
        public bool GotJob() => jobs.Count > 0;

        /// <summary>The gem price of owning slot number slot; 0 when there is no such slot to buy.</summary>
        public int SlotPrice(int slot)
        {
            var prices = Entity.EntityData.slotPrices;
            return slot >= 1 && slot <= prices.Length ? prices[slot - 1] : 0;
        }

        public bool SlotPurchase()
        {
            int price = SlotPrice(slots + 1);
            var items = Player.Current.Items;
            if (price <= 0 || !items.RemoveItem(items.Gems, price, Entity.ViewGameObject, StatisticTag.SLOTBUY)) return false;
            slots++;
            return true;
        }

        public void AddJob(int length)
        {
            jobs.Enqueue(new EntityJob { Length = length, Timer = length });
            if (jobs.Count == 1) OnProduceBegin?.Invoke(this, jobs.Peek());
        }

        /// <summary>Pays the speed-up price in gems, then finishes the running job.</summary>
        public bool SpeedUp()
        {
            var items = Player.Current.Items;
            if (!items.RemoveItem(items.Gems, GamePricing.SpeedUpPrice(GetCurrentJob()), Entity.ViewGameObject, StatisticTag.RECIPE_SPEEDUP))
                return false;
            DoCurrentJob();
            return true;
        }

        public void DoCurrentJob()
        {
            if (jobs.Count == 0) return;
            var job = jobs.Dequeue();
            if (job.item != 0) Player.Current.Items.AddItem(job.item, job.Count, StatisticTag.RECIPE);
            OnProduceFinish?.Invoke(this, job);
            if (jobs.Count > 0) OnProduceBegin?.Invoke(this, jobs.Peek());
        }

        internal void Tick()
        {
            var job = GetCurrentJob();
            if (job == null) return;
            if (--job.Timer > 0) OnProduceUpdate?.Invoke(this, job);
            else DoCurrentJob();
        }
    }
}
