/*
 * Names the kinds of map entity; the window a tap opens is chosen by them.
 */
namespace Mimenia.SDK.Entities
{
    public enum EntityCategory
    {
        Road,
        House,
        Bonus,
        Farm,
        Factory,
        SpechialFactory,
        Storage,
        Service,
        Garbage,
        Port,
        Delivery,
        Festival,
    }
}
