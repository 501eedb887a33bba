using UnityEngine;

/// <summary>
/// Starts and ends a play of the gameplay scene.
/// </summary>
public class GamePlayHandler : MonoBehaviour
{
    public static GamePlayHandler Instance;
    public bool Playing;

    private void Awake()
    {
        Instance = this;
    }
    public void StartGame()
    {
        Playing = true;
        Debug.Log("Play started");
    }
    public void EndThePlay()
    {
        Playing = false;
        Debug.Log("Play ended");
    }
}
