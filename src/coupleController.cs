using UnityEngine;

/// <summary>
/// A couple on the track; each one Eltevel runs into counts as a breakup.
/// </summary>
public class coupleController : MonoBehaviour
{
    public void HitByPlayer()
    {
        UIHandler.ins.Brkpcounter++;
    }
}
