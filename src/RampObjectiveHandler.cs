/*
 * Runs the objectives of the selected level. The level is picked from the stored mode, SelectLevel
 * starts it, and each objective is passed by crossing its set number of checkpoints. When an
 * objective is done and more remain, a full-screen image fades in, the finished objective's
 * objects are swapped for the next one's while the image is opaque, and then it fades out. After
 * the last objective, play ends through GamePlayHandler.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intro levels only enable their Intro component in SelectLevel; Custom levels use the track last
/// stored in CustomizedRampHolder. Other values get no special handling here.
/// </summary>
public enum ObjectiveType
{
    Intro,
    Story,
    MCQ,
    Mechanic,
    Custom
}
public class RampObjectiveHandler : MonoBehaviour
{
    /// <summary>
    /// Set to the latest instance in Awake; FirstTrack and other callers reach StartPoint and these
    /// methods through it.
    /// </summary>
    public static RampObjectiveHandler instance;

    public Transform StartPoint;
    public Level[] AllObjectives;
    public Image toFade;
    /// <summary>
    /// Index into AllObjectives; a mode other than 0, 2 or 3 leaves it at 0 in Start.
    /// </summary>
    int currentLevel;


    bool Started;
    /// <summary>
    /// Progress indexes the current objective in the level's All array; CheckPoints counts the
    /// crossings still needed for it.
    /// </summary>
    public int Progress, CheckPoints;
    /// <summary>
    /// fading turns on the fade in Update; fadeIn and fadeOut pick the half that runs, in that
    /// order.
    /// </summary>
    bool fading, fadeIn, fadeOut;

    public GameObject[] CustomBtns;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        Started = false;

        // Mode 0 uses the stored level index, mode 2 uses level 10 and mode 3 uses level 11.
        if (PlayerPrefs.GetInt("SelectedModeIndex") == 0)
        {
            currentLevel = PlayerPrefs.GetInt("SelectedLevelIndexN");
        }
        else if (PlayerPrefs.GetInt("SelectedModeIndex") == 2)
        {
            currentLevel = 10;
        }
        else if (PlayerPrefs.GetInt("SelectedModeIndex") == 3)
        {
            currentLevel = 11;
        }

        Progress = 0;


        if (AllObjectives[currentLevel].type == ObjectiveType.Custom)
        {
            // The first objective's ramp is replaced by the stored custom track before it is
            // placed.
            AllObjectives[currentLevel].All[Progress].Ramp = CustomizedRampHolder.instance.GetLastRamp();
            // A ramp that is already active keeps its own position; only an inactive one is moved
            // to StartPoint.
            if (!AllObjectives[currentLevel].All[Progress].Ramp.activeInHierarchy)
            {
                AllObjectives[currentLevel].All[Progress].Ramp.SetActive(true);
                AllObjectives[currentLevel].All[Progress].Ramp.transform.position = StartPoint.position;
            }

        }
        else
        {
            if (!AllObjectives[currentLevel].All[Progress].Ramp.activeInHierarchy)
            {
                AllObjectives[currentLevel].All[Progress].Ramp.SetActive(true);
                AllObjectives[currentLevel].All[Progress].Ramp.transform.position = StartPoint.position;
            }
        }
        

    }
    /// <summary>
    /// The custom buttons are shown only for modes 2 and 3, and the level is then chosen as in
    /// Start. An Intro level only enables its Intro. A Custom level turns on the track's off-track
    /// watch, adds the base pieces so they count as track, and starts the objectives.
    /// </summary>
    public void SelectLevel()
    {
        //enabling cusotm buttons in scene
        if (PlayerPrefs.GetInt("SelectedModeIndex") == 2 || PlayerPrefs.GetInt("SelectedModeIndex") == 3)
        {
            CustomBtns[0].SetActive(true);
            CustomBtns[1].SetActive(true);
        }
        else
        {
            CustomBtns[0].SetActive(false);
            CustomBtns[1].SetActive(false);
        }

        if (PlayerPrefs.GetInt("SelectedModeIndex") == 0)
        {
            currentLevel = PlayerPrefs.GetInt("SelectedLevelIndexN");

            if (AllObjectives[currentLevel].type == ObjectiveType.Intro)
            {
                AllObjectives[currentLevel].Intro.enabled = true;
            }
            else if (AllObjectives[currentLevel].type == ObjectiveType.Custom)
            {
                CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().InGamePlay = true;
                CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().AddBaseInTracks();
                InitObjeiveMech();
            }
        }
        else if (PlayerPrefs.GetInt("SelectedModeIndex") == 2)
        {
            currentLevel = 10;

            if (AllObjectives[currentLevel].type == ObjectiveType.Intro)
            {
                AllObjectives[currentLevel].Intro.enabled = true;
            }
            else if (AllObjectives[currentLevel].type == ObjectiveType.Custom)
            {
                CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().InGamePlay = true;
                CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().AddBaseInTracks();
                InitObjeiveMech();
            }
            
        }
        else if (PlayerPrefs.GetInt("SelectedModeIndex") == 3)
        {
            currentLevel = 11;

            if (AllObjectives[currentLevel].type == ObjectiveType.Intro)
            {
                AllObjectives[currentLevel].Intro.enabled = true;
            }
            else if (AllObjectives[currentLevel].type == ObjectiveType.Custom)
            {
                CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().InGamePlay = true;
                CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().AddBaseInTracks();
                InitObjeiveMech();
            }
           
        }
    }
    /// <summary>
    /// Starts objective 0 of currentLevel: it resets the checkpoint count, turns on that
    /// objective's objects and calls GamePlayHandler.StartGame. Setting Started lets Update run the
    /// fades.
    /// </summary>
    public void InitObjeiveMech()
    {
        Started = true;
        Progress = 0;
        CheckPoints = AllObjectives[currentLevel].TotalCheckPoints;

        //switch on individual  prefabs
        foreach (AssociatedObject asoc in AllObjectives[currentLevel].All[Progress].AsociatedObjects)
        {
            asoc.AObject.SetActive(true);
        }
        GamePlayHandler.Instance.StartGame();
    }

    // Update is called once per frame
    void Update()
    {
        
        // Until an objective has started, no fade is processed.
        if (!Started)
        {
            return;
        }
        if (fading)
        {
            if (fadeIn)
            {
                FadingIn();
            }
            else if (fadeOut)
            {
                FadingOut();
            }
        }
        

    }
    /// <summary>
    /// Alpha rises by the frame time, so the fade takes about one second. Once the image is opaque,
    /// the objectives are swapped and the fade-out begins.
    /// </summary>
    void FadingIn()
    {
        Debug.Log("in: " + toFade.color.a);
        if (toFade.color.a < 1)
        {
            toFade.color = new Vector4(toFade.color.r, toFade.color.g, toFade.color.b, toFade.color.a + Time.deltaTime);
        }
        else
        {
            fadeIn = false;
            fadeOut = true;
            OutOfViewProcess();
        }
    }
    /// <summary>
    /// Lowers alpha the same way, then hides the image and stops fading.
    /// </summary>
    void FadingOut()
    {
        Debug.Log("out: " + toFade.color.a);

        if (toFade.color.a > 0)
        {
            toFade.color = new Vector4(toFade.color.r, toFade.color.g, toFade.color.b, toFade.color.a - Time.deltaTime);
        }
        else
        {
            fadeIn = false;
            fadeOut = false;
            fading = false;
            toFade.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Runs while the screen is covered. Progress has already moved on, so Progress - 1 is the
    /// finished objective. Its DisableOnNext objects are turned off, then the new objective's
    /// objects are turned on and its checkpoint count is reset.
    /// </summary>
    void OutOfViewProcess()
    {
        //switch on individual  prefabs
        foreach (AssociatedObject asoc in AllObjectives[currentLevel].All[Progress - 1].AsociatedObjects)
        {
            if (asoc.DisableOnNext)
            {
                asoc.AObject.SetActive(false);
            }
        }

        foreach (AssociatedObject asoc in AllObjectives[currentLevel].All[Progress].AsociatedObjects)
        {
            if (asoc.AObject)
            {
                asoc.AObject.SetActive(true);
            }
        }

        CheckPoints = AllObjectives[currentLevel].TotalCheckPoints;
    }
    /// <summary>
    /// Moves to the next objective without needing checkpoints. If none remains, only the last
    /// objective's DisableOnNext objects are turned off, the same whether or not a later level
    /// exists. Otherwise the fade that swaps objectives starts.
    /// </summary>
    public void Progressed()
    {
        Progress++;
        if (Progress >= AllObjectives[currentLevel].All.Length)
        {
            if (currentLevel + 1 >= AllObjectives.Length)
            {
                foreach (AssociatedObject asoc in AllObjectives[currentLevel].All[Progress - 1].AsociatedObjects)
                {
                    if (asoc.DisableOnNext)
                    {
                        asoc.AObject.SetActive(false);
                    }
                }
            }
            else
            {
                foreach (AssociatedObject asoc in AllObjectives[currentLevel].All[Progress - 1].AsociatedObjects)
                {
                    if (asoc.DisableOnNext)
                    {
                        asoc.AObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            toFade.gameObject.SetActive(true);
            fading = true;
            fadeIn = true;
            fadeOut = false;
        }

    }
    /// <summary>
    /// Example: with TotalCheckPoints 3, the third call drops CheckPoints to 0 and advances. The
    /// count is reset only when the next objective's objects come in.
    /// </summary>
    public void CheckPointCrossed()
    {
        CheckPoints--;
        if (CheckPoints <= 0)
        {
            Progress++;
            if (Progress >= AllObjectives[currentLevel].All.Length)
            {
                // After the last objective, a Custom level's built track leaves play, its countdown
                // is cleared and the base pieces are dropped before the play ends.
                Debug.LogError("Ramp Complete");
                if (AllObjectives[currentLevel].type == ObjectiveType.Custom)
                {
                    CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().InGamePlay = false;
                    CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().Reset();
                    CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().RemoveBaseInTracks();
                }
                GamePlayHandler.Instance.EndThePlay();
            }
            else
            {
                toFade.gameObject.SetActive(true);
                fading = true;
                fadeIn = true;
                fadeOut = false;
            }
        }
    }
    /// <summary>
    /// Like the other overload, but for a given level index; an out-of-range index is ignored, and
    /// StartGame is not called.
    /// </summary>
    public void InitObjeiveMech(int Index)
    {
        if (Index < 0 || Index >= AllObjectives.Length)
        {
            return;
        }
        Started = true;
        Progress = 0;
        currentLevel = Index;
        CheckPoints = AllObjectives[currentLevel].TotalCheckPoints;


        //switch on individual  prefabs
        foreach (AssociatedObject asoc in AllObjectives[currentLevel].All[Progress].AsociatedObjects)
        {
            asoc.AObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns off the current objective's DisableOnNext objects and rewinds to objective 0; Started
    /// and currentLevel stay as they are.
    /// </summary>
    public void CancelCurrentMission()
    {
        foreach (AssociatedObject asoc in AllObjectives[currentLevel].All[Progress].AsociatedObjects)
        {
            if (asoc.DisableOnNext)
            {
                asoc.AObject.SetActive(false);
            }
        }
        Progress = 0;
    }
    /// <summary>
    /// Turns off every associated object of every objective in every level, whatever DisableOnNext
    /// says, and rewinds Progress.
    /// </summary>
    public void CancelAllMission()
    {
        foreach (Level level in AllObjectives)
        {
            foreach (Objective objective in level.All)
            {
                foreach (AssociatedObject asoc in objective.AsociatedObjects)
                {
                    if (asoc.AObject)
                    {
                        asoc.AObject.SetActive(false);
                    }
                }
            }
        }
        Progress = 0;
    }
}
