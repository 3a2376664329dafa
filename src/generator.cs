using UnityEngine;

/// <summary>
/// Sits on "generatorHolder". bossShootOn is true while the shooting boss is out; the boss clears
/// it as it leaves.
/// </summary>
public class generator : MonoBehaviour
{
    public bool bossShootOn;
}
