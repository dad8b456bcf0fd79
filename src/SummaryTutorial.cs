/*
 * Runs a one-time narrated tutorial on the summary screen. Awake turns the component off when
 * summaries are skipped or the tutorial was already seen; otherwise it marks the tutorial seen,
 * shows the narrator and locks the continue button. LateUpdate then activates one subtitle object
 * per frame in array order. After that it waits until the SubtitleManager has nothing queued, then
 * hides the narrator and unlocks the button.
 */
using UnityEngine;
using UnityEngine.UI;
using tactical.hud;
using tactical.gamemode;

public class SummaryTutorial : MonoBehaviour {

    [SerializeField]
    GameObject narrator;

    [SerializeField]
    GameObject[] subtitles;

    [SerializeField]
    Button ContinueButton;

    int subtitleIndex = 0;

    float delayTimer = 0;

    SubtitleManager subtitleManager;
	
	void Awake () {
        if(GamePlayerStats.SkipSummary)
        {
            // A disabled component gets no Start or LateUpdate calls. The button state is left as
            // set elsewhere.
            this.enabled = false;
            return;
        }

        if (GamePlayerStats.SeenSummaryTutorial == 0)
        {
            ContinueButton.interactable = false;
            narrator.SetActive(true);
            GamePlayerStats.SeenSummaryTutorial = 1;
        }
        else
        {
            this.enabled = false;
            ContinueButton.interactable = true;
        }
	}

    void Start()
    {
        subtitleManager = GameObject.FindObjectOfType<SubtitleManager>();
    }
	
	void LateUpdate () {
        
        if(subtitleIndex != subtitles.Length)
        {
            ContinueButton.interactable = false;
            subtitles[subtitleIndex].SetActive(true);

            subtitleIndex++;
        }
        else
        {
            // Runs every frame once all subtitles are active.
            if(!subtitleManager.HaveSubtitlesWaiting())
            {
                narrator.SetActive(false);
                ContinueButton.interactable = true;
            }
        }
	}
}
