using System;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>Marks an int field as an id in the given table.</summary>
    public class IdAttribute : PropertyAttribute
    {
        public readonly Type table;
        public IdAttribute(Type table) { this.table = table; }
    }
}
