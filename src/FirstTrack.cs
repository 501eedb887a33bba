/*
 * Keeps the pieces a car must stay near and, while InGamePlay is set, ends play when the car stays
 * away from all of them. After 15 seconds out a countdown prefab appears, and after 3 more seconds
 * GamePlayHandler.EndThePlay is called and the watch resets. Coming back near any piece clears
 * both timers and the countdown. The children of RampObjectiveHandler's StartPoint can be added to
 * or dropped from the list, so the base also counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstTrack : MonoBehaviour
{
    /// <summary>
    /// Every piece the car may be near; AdditionalWorks fills it while building, and the base
    /// children are added during play.
    /// </summary>
    public List<GameObject> AllTracks = new List<GameObject>();
    public GameObject CountDownPrefab;
    GameObject CountDownObj;
    public int TracksLenth;
    public bool InGamePlay;
    /// <summary>
    /// Count is the seconds spent out before the countdown starts; CountDownTime is the seconds of
    /// the countdown itself.
    /// </summary>
    float Count, CountDownTime;
    int CountDown;


    private void Awake()
    {
                TracksLenth = 0;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void Reset()
    {
        Count = 0;
        CountDownTime = 0;
        if (CountDownObj)
        {
            Destroy(CountDownObj);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (InGamePlay)
        {
        
            if (IsOut())
            {
                // Example: a car that leaves the track at t=0 gets the countdown object at about
                // t=15, and play ends at about t=18.
                if (Count >= 15)
                {
                    if (CountDownObj == null)
                    {
                        CountDownObj = Instantiate(CountDownPrefab);
                    }
                    if (CountDownTime >= 3)
                    {
                        if (CountDownObj)
                        {
                            DestroyImmediate(CountDownObj);
                        }

                        GamePlayHandler.Instance.EndThePlay();
                        Reset();
                        InGamePlay = false;

                        Debug.LogError("called for end");
                    }
                    else
                    {
                        CountDownTime += Time.deltaTime;
                    }
                }
                else
                {
                    Count += Time.deltaTime;
                }
            }
            else
            {
                Count = 0;
                CountDownTime = 0;
                if (CountDownObj)
                {
                    DestroyImmediate(CountDownObj);
                }

            }
        }
    }
    public bool IsOut()
    {
        RCC_CarControllerV3 car = FindObjectOfType<RCC_CarControllerV3>();

        if (car == null)
        {
            // No car in the scene counts as being out, so the timers run.
            return true;

        }

        float dis = 0;
        for (int i = 0; i < AllTracks.Count; i++)
        {
            dis = Vector3.Distance(AllTracks[i].transform.position, car.transform.position);
            // Distance is measured to each piece's pivot; being within 13 units of any one piece
            // is enough to count as in.
            if (dis <= 13.0f)
            {
                return false;
            }
        }

        return true;
    }
    public void AddBaseInTracks()
    {
        if(RampObjectiveHandler.instance)
        {
            print("child count: " + RampObjectiveHandler.instance.StartPoint.childCount);
            for (int i = 0; i < RampObjectiveHandler.instance.StartPoint.childCount; i++)
            {
                AllTracks.Add(RampObjectiveHandler.instance.StartPoint.GetChild(i).gameObject);
            }
        }
    }

    public void RemoveBaseInTracks()
    {
        if (RampObjectiveHandler.instance)
        {
            print("child count: " + RampObjectiveHandler.instance.StartPoint.childCount);
            for (int i = 0; i < RampObjectiveHandler.instance.StartPoint.childCount; i++)
            {
                AllTracks.Remove(RampObjectiveHandler.instance.StartPoint.GetChild(i).gameObject);
            }

        }
    }
}
