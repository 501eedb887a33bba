using UnityEngine;

public enum CheckPointType
{
    Normal,
    LastPoint
}
/// <summary>
/// A checkpoint of a ramp: reports the car's crossing to RampObjectiveHandler.
/// </summary>
public class CheckPoint : MonoBehaviour
{
    public CheckPointType type;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponentInParent<RCC_CarControllerV3>())
        {
            RampObjectiveHandler.instance.CheckPointCrossed();
        }
    }
}
