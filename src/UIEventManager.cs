using System;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.GUI
{
    public static class UIEventManager
    {
        public static Action<EntityBase> OnProducerDragStart;

        /// <summary>Asks the HUD to hide (false) or show (true) itself.</summary>
        public static Action<bool> needShowMainUI;
    }
}
