using UnityEngine;

/// <summary>
/// Marks a Spine object whose events play sounds; the sounds are missing art here.
/// </summary>
public class SpineSoundAttach : MonoBehaviour
{
}
