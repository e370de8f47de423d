using System.Collections.Generic;
using UnityEngine;

namespace Brirario
{
    /// <summary>
    /// List of actors for use with surfaces modifiers
    /// </summary>
    [System.Serializable]
    public struct BrirarioSurfaceModifierTarget
    {
        /// <summary>
        /// Holds both the controller and character of the same actor so a modifier can use either.
        /// </summary>
        public BrirarioController TargetController;
        public BrirarioCharacter TargetCharacter;
        /// <summary>
        /// Records where force was last applied to this target.
        /// </summary>
        public Vector2 LastForceAppliedAt;
    }
}
