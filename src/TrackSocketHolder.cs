using UnityEngine;

public class TrackSocketHolder : MonoBehaviour
{
    public Transform NextPointRef;
    public Transform PrevPointRef;

    /// <summary>
    /// Returns Vector3.zero when no socket is assigned, which places an attached piece at the world
    /// origin.
    /// </summary>
    public Vector3 getNextPostion()
    {
        if (NextPointRef!=null)
        {
            return NextPointRef.position;
        }
        return Vector3.zero;
    }
    public Vector3 GetPrevPosition()
    {
        if(PrevPointRef!=null)
        {
            return PrevPointRef.position;
        }
        return Vector3.zero;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
