/*
 * Garbage is a collectable entity with nothing of its own.
 */
namespace Mimenia.SDK.Entities
{
    public class EntityGarbage : EntityCollectable { }
}
