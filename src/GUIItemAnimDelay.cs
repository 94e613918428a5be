namespace Mimenia.SDK.GUI
{
    public static class GUIItemAnimDelay
    {
        /// <summary>When the element at index appears, counted from the first: 0.1 s apart.</summary>
        public static float GetDelayForIndex(int index) => 0.1f * (index + 1);
    }
}
