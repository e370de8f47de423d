using UnityEngine;
using UnityEditor;

namespace UnityEngine.Tilemaps
{
    /// <summary>
    /// Grid Information type contains values for each type of data that are attached to a layer.
    /// </summary>
    [System.Serializable]
    internal enum GridInformationType
    {
        /// <summary>
        /// Order sets the stored integer values; inserting a member shifts every later one in
        /// existing data.
        /// </summary>
        Integer,
        String,
        Float,
        Double,
        UnityObject,
        Color
    }
}
