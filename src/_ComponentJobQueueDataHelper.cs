namespace Mimenia.SDK.Entities
{
    public static class _ComponentJobQueueDataHelper
    {
        /// <summary>The next other entity of the same category, after this one in the city's order,
        /// with a running job when withJob is set; null when there is none.</summary>
        public static EntityBase GetNextByCategory(EntityBase entity, bool withJob)
        {
            var list = Player.Current.Entities.GetEntities(entity.EntityData.Category);
            int start = list.IndexOf(entity);
            for (int k = 1; k < list.Count; k++)
            {
                var next = list[(start + k + list.Count) % list.Count];
                if (next != entity && (!withJob || next.GetData<ComponentJobQueueData>()?.GotJob() == true)) return next;
            }
            return null;
        }
    }
}
