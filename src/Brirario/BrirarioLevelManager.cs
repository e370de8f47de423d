using UnityEngine;
using MoreMountains.Tools;

namespace Brirario
{
    /// <summary>
    /// Holds the current level; PathTraceManager finds the level's saved paths by its DisplayName.
    /// </summary>
    [AddComponentMenu("Brirario/Scripts/Managers/Brirario Level Manager")]
    public class BrirarioLevelManager : MMSingleton<BrirarioLevelManager>
    {
        [Tooltip("Name of the level, as its saved paths and level data are stored under")]
        public string DisplayName;
    }
}
