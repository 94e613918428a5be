/*
 * Subclasses MainSlider without adding members, so it behaves exactly as MainSlider does.
 */
namespace Mimenia.SDK.Tools
{
    public class ExpSlider : MainSlider { }
}
