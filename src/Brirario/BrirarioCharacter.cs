using UnityEngine;

namespace Brirario
{
    /// <summary>
    /// Character of an actor, held with its controller by BrirarioSurfaceModifierTarget.
    /// </summary>
    [AddComponentMenu("Brirario/Scripts/Characters/Brirario Character")]
    public class BrirarioCharacter : MonoBehaviour
    {
    }
}
