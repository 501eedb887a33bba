/*
 * Drives a track-building screen. Plus and Minus tilt the current end piece in 15-degree steps.
 * AttachAnOther adds a prefab piece at that piece's next socket, under FirstTrack, and makes it
 * the new end. Done marks the end piece's checkpoint as the last one, hands the built track to
 * CustomizedRampHolder and loads scene 6. Tilt is shared across pieces, so each new piece starts
 * at the previous tilt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdditionalWorks : MonoBehaviour
{
    public GameObject TrackPrefab;
    public Transform BaseRamp;

    public FirstTrack FirstTrack;
    public Transform Ramp;

    public int MaxTrackLimit;
    int Tilt;

    public GameObject PlusBtn, MinusBtn, AttachBtn, DoneBtn;

    public GameObject RCCcam, OtherCam, OtherCamTarget;

    // Start is called before the first frame update
    void Start()
    {
        // Stores mode 2, so RampObjectiveHandler, which reads this key, picks level 10.
        PlayerPrefs.SetInt("SelectedModeIndex", 2);
        MaxTrackLimit = 30;
        // The starting piece counts as the first track, so the attach limit of 30 includes it.
        FirstTrack.AllTracks.Add(FirstTrack.gameObject);
        FirstTrack.TracksLenth = 1;

    }
    private void Update()
    {
        if (FirstTrack.TracksLenth >= MaxTrackLimit)
        {
            AttachBtn.gameObject.SetActive(false);
        }
    }
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    void RotateRamp()
    {
        // Tilt runs from 0 to 12, giving a pitch from 0 to -180 degrees. For example, Tilt 4
        // gives -60.
        Ramp.rotation = Quaternion.Euler(-(Tilt * 15), 0, 0);
    }
    public void Plus()
    {
        // Each button is hidden at its own end of the range and shown again on any step away from
        // that end.
        if (Tilt < 12)
        {
            Tilt++;
            MinusBtn.SetActive(true);
        }
        if (Tilt >= 12)
        {
            PlusBtn.SetActive(false);
        }
        RotateRamp();
    }
    public void Minus()
    {
        if (Tilt > 0)
        {
            Tilt--;
            PlusBtn.SetActive(true);
        }
        if (Tilt <= 0)
        {
            MinusBtn.SetActive(false);
        }
        RotateRamp();
    }
    public void AttachAnOther()
    {
        GameObject piece = Instantiate(TrackPrefab);
        piece.transform.parent = FirstTrack.transform;

        // The new piece sits at the current piece's next socket and copies its tilt. The new piece
        // is recorded, and Tilt carries over.
        piece.transform.position = Ramp.GetComponent<TrackSocketHolder>().getNextPostion();
        piece.transform.rotation = Ramp.rotation;

        FirstTrack.AllTracks.Add(piece);
        FirstTrack.TracksLenth++;

        Ramp = piece.transform;

        // Both tilt buttons are shown again even at Tilt 0 or 12, because Tilt carries over
        // unchanged to the new piece.
        MinusBtn.SetActive(true);
        PlusBtn.SetActive(true);
        OtherCamTarget.transform.position = Ramp.position;

    }
    public void Done()
    {
        if (Ramp.GetComponentInChildren<CheckPoint>())
        {
            Ramp.GetComponentInChildren<CheckPoint>().type = CheckPointType.LastPoint;
        }
        CustomizedRampHolder.instance.SetRampCustomDesignRamp(FirstTrack.gameObject, false);
        SceneManager.LoadScene(6);
    }
}
