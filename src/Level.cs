using UnityEngine;

/// <summary>
/// One level of RampObjectiveHandler: its objectives in order and the checkpoints each one needs.
/// </summary>
[System.Serializable]
public class Level
{
    public ObjectiveType type;
    public Objective[] All;
    public Behaviour Intro;
    public int TotalCheckPoints;
}
[System.Serializable]
public class Objective
{
    public GameObject Ramp;
    public AssociatedObject[] AsociatedObjects;
}
[System.Serializable]
public class AssociatedObject
{
    public GameObject AObject;
    public bool DisableOnNext;
}
