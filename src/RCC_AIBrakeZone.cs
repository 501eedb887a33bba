using UnityEngine;

/// <summary>
/// Holds data only and does nothing by itself.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zone")]
public class RCC_AIBrakeZone : MonoBehaviour {

    // Target Speed While Entering This Trigger.
    public float targetSpeed = 50f;

}
