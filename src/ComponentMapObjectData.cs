/*
 * Links a map entity to its footprint and to the window a tap opens. MapSize turns the kind's
 * two-number size into x and z, with height 1. The category chooses the window; for several
 * categories a window opens only while the entity's job queue has a job.
 */
using Mimenia.SDK.GUI;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>An entity's place on the map: its footprint, and the window a tap on it opens.</summary>
    public class ComponentMapObjectData
    {
        public EntityBase Entity;

        public Vector3 MapSize => new Vector3(Entity.EntityData.size[0], 1, Entity.EntityData.size[1]);

        public void OnObjectSelect()
        {
            var gui = GUIManager.Instance;
            // busy is false when the entity has no queue, because null compared to true is false.
            bool busy = Entity.GetData<ComponentJobQueueData>()?.GotJob() == true;
            switch (Entity.EntityData.Category)
            {
                case EntityCategory.Garbage:
                    UIGarbageInterface.Show(Entity);
                    break;
                case EntityCategory.Port:
                    gui.OpenWindow<UIOrdersInterface>();
                    break;
                case EntityCategory.Delivery:
                    // While the car is away the progress window opens; otherwise the quest list
                    // opens.
                    if (busy) gui.GetWindow<UIProgressDelivery>().Open(Entity);
                    else gui.OpenWindow<UICarQuests>();
                    break;
                case EntityCategory.Festival:
                    if (busy) gui.GetWindow<UIProgressFestival>().Open(Entity);
                    // A festival without a running job opens nothing.
                    break;
                case EntityCategory.Factory:
                case EntityCategory.SpechialFactory:
                case EntityCategory.Farm:
                    gui.GetWindow<UIFactory>().Open(Entity);
                    break;
                default:
                    if (busy) gui.GetWindow<UIProgressInterface>().Open(Entity);
                    break;
            }
        }
    }
}
