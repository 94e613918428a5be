using System;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>Marks an int field as an id in the given table.</summary>
    public class IdAttribute : PropertyAttribute
    {
        public IdAttribute(Type table) { }
    }
}
