using UnityEngine;

/// <summary>
/// The camera's transition effect; GameFcts and LevelWindow set its material's _Cutoff.
/// </summary>
public class SimpleBlit : MonoBehaviour
{
    public Material TransitionMaterial;
}
