using UnityEngine;

namespace Brirario
{
    /// <summary>
    /// Controller of an actor, held with its character by BrirarioSurfaceModifierTarget.
    /// </summary>
    [AddComponentMenu("Brirario/Scripts/Characters/Brirario Controller")]
    public class BrirarioController : MonoBehaviour
    {
    }
}
