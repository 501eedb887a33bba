using UnityEngine;

/// <summary>
/// Carries the track built in the editor into the gameplay scene.
/// </summary>
public class CustomizedRampHolder : MonoBehaviour
{
    public static CustomizedRampHolder instance;
    public GameObject LastRamp;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    public void SetRampCustomDesignRamp(GameObject ramp, bool active)
    {
        LastRamp = ramp;
        LastRamp.SetActive(active);
        DontDestroyOnLoad(LastRamp);
    }
    public GameObject GetLastRamp()
    {
        return LastRamp;
    }
}
