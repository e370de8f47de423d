// Stand-in for the toolkit namespace MoreMountains.Tools, which can't be had here: only the members
// that the scripts call.
using System;
using UnityEngine;

namespace MoreMountains.Tools
{
    /// <summary>
    /// A component whose static Instance is the one of type T in the scene, the last one added.
    /// </summary>
    public class MMSingleton<T> : MonoBehaviour where T : Component
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = this as T;
        }
    }

    /// <summary>
    /// Shows a field in the Inspector without letting it be edited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MMReadOnlyAttribute : Attribute
    {
    }

    public static class MMColors
    {
        public static readonly Color Pink = new Color(1f, 0.7529412f, 0.7960784f, 1f);
    }
}
