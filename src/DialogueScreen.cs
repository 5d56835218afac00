/*
 * Shows the mission dialogue panel at the start and end of a level, with a typewriter effect and
 * one character portrait. Start picks the opening text from GameVariables tables by mission index,
 * and uses the second table when currentStage is 1. Update counts taps: the first stops the
 * typewriter and the second stops the intro camera animation. When the camera raises the static
 * OnLevelStartAnimationComplete event, the panel's tween is enabled. StartLevelEndDialogue and
 * StartTutorialDialogue both set isLevelEndDialogue, which turns off tap handling for the rest of
 * the scene.
 */
using UnityEngine;

public class DialogueScreen : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it is null whenever no dialogue screen exists
    /// in the scene.
    /// </summary>
    public static DialogueScreen instance;
    public UITypewriterEffect typeWriterDialogue;
    public UITweenPosition  panelTweenScript;
    /// <summary>
    /// Counts only taps outside topRightRect made while not paused, and it is never reset, so taps
    /// after the second do nothing.
    /// </summary>
    int tapCount;
    /// <summary>
    /// Once true, Update ignores all input.
    /// </summary>
    bool isLevelEndDialogue;

    public GameObject characterJohn, characterLana, characterBoss, characterMystery;
    Rect topRightRect;

    void Awake()
    {
        instance = this;
        // All portraits start hidden, and EnableCharacterStart then shows at most one of them, for
        // stage 0 or 1 only.
        characterJohn.SetActive(false);
        characterLana.SetActive(false);
        characterBoss.SetActive(false);
        characterMystery.SetActive(false);
    }

    void Start()
    {
        EnableCharacterStart();
        // Indexed by currentMission, so each table needs an entry for every mission index that is
        // played.
        string initialDialogue = GameVariables.levelStartDialogue[LevelsMissionManager.instance.currentMission];
        if (LevelsMissionManager.instance.currentStage == 1)
        {
            initialDialogue = GameVariables.levelTwoStartDialogue[LevelsMissionManager.instance.currentMission];
        }
        typeWriterDialogue.sentence = initialDialogue;
        // The top-right corner, the right quarter of the upper half (screen y grows upward), is
        // excluded from tap counting so HUD buttons there don't skip dialogue.
        topRightRect = new Rect(Screen.width * .75f, Screen.height * .5f, Screen.width * .25f, Screen.height * .5f);
    }

    void Update()
    {
        if (isLevelEndDialogue)
            return;

        // Left mouse button or the Space key counts as a tap.
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            // Taps during pause are dropped before counting, so resuming does not skip any
            // dialogue.
            if (Game.gameState == GameState.Paused)
            return;
            if (topRightRect.Contains(Input.mousePosition))
            {
                return;
            }
            tapCount++;
            // The first counted tap finishes the typing and the second ends the intro camera
            // animation, which leads to the panel tween through the event.
            if (tapCount == 1)
            {
                typeWriterDialogue.StopTypeWriter();
            }
            else if (tapCount == 2)
            {
                GameplayCameraAnimation.instance.StopCameraAnimation();
            }
        }

    }

    void OnEnable()
    {
        // The handler is added in OnEnable and removed in OnDisable. Removing with a new delegate
        // works because delegates compare equal by target and method, so a disabled screen is not
        // called.
        GameplayCameraAnimation.OnLevelStartAnimationComplete += new GameplayCameraAnimation.OnAnimationFinish(DeactivatePanel);
    }

    void OnDisable()
    {
        GameplayCameraAnimation.OnLevelStartAnimationComplete -= new GameplayCameraAnimation.OnAnimationFinish(DeactivatePanel);
    }

    void DeactivatePanel()
    {
        // Enabling the tween component lets it run, while the panel object itself stays active.
        panelTweenScript.enabled = true;
    }

    internal void StartLevelEndDialogue()
    {
        // Clears the opening portrait and shows the one for the ending, and setting
        // isLevelEndDialogue stops taps from cutting the text short.
        EnableCharacterEnd();
       isLevelEndDialogue = true;
        string mDialogue = GameVariables.levelEndDialogue[LevelsMissionManager.instance.currentMission];
        if (LevelsMissionManager.instance.currentStage == 1)
        {
            mDialogue = GameVariables.levelTwoEndDialogue[LevelsMissionManager.instance.currentMission];
        }
        typeWriterDialogue.sentence =mDialogue;
        // The sentence is assigned before the restart, so the typewriter types the end text rather
        // than the opening one.
        typeWriterDialogue.StartTypeWriter();
    }

    internal void StartTutorialDialogue(string dialogue)
    {
        // Reactivates the screen, plays the panel tween backward and shows the text through
        // DisplayText. The level-end flag keeps taps from triggering the typewriter or camera
        // calls.
        gameObject.SetActive(true);
        panelTweenScript.PlayReverse();
        isLevelEndDialogue = true;
        typeWriterDialogue.DisplayText(dialogue);
    }

    void OnDestroy()
    {
        instance = null;
    }

    void EnableCharacterStart()
    {
        // Opening portrait for stage 0: missions 0 to 10 use Lana, 11 the boss, 12 and 13 John,
        // and 14 or higher the mystery figure. For stage 1: mission 2 uses the boss, 9 Lana, 14
        // the mystery figure, and any other mission John.
        if (LevelsMissionManager.instance.currentStage == 0)
        {
            if (LevelsMissionManager.instance.currentMission < 11)
            {
                characterLana.SetActive(true);
            }
            else if (LevelsMissionManager.instance.currentMission == 11)
            {
                characterBoss.SetActive(true);
            }
            else if (LevelsMissionManager.instance.currentMission < 14)
            {
                characterJohn.SetActive(true);
            }
            else
            {
                characterMystery.SetActive(true);
            }
        }
        else if (LevelsMissionManager.instance.currentStage == 1)
        {
            if (LevelsMissionManager.instance.currentMission == 2)
            {
                characterBoss.SetActive(true);
            }
            else if (LevelsMissionManager.instance.currentMission == 9)
            {
                characterLana.SetActive(true);
            }
            else if (LevelsMissionManager.instance.currentMission == 14)
            {
                characterMystery.SetActive(true);
            }
            else
            {
                characterJohn.SetActive(true);
            }
        }
    }

    void EnableCharacterEnd()
    {
        // The opening portrait is still active, so all four are hidden before exactly one is
        // chosen for stage 0 or 1.
        characterJohn.SetActive(false);
        characterLana.SetActive(false);
        characterBoss.SetActive(false);
        characterMystery.SetActive(false);

        if (LevelsMissionManager.instance.currentStage == 0)
        {
            // Stage 0 endings: mission 11 uses the boss, 12 John, 14 the mystery figure, and any
            // other mission, including 13, Lana. Stage 1: mission 10 uses Lana, 14 the mystery
            // figure, and the rest John.
            if (LevelsMissionManager.instance.currentMission == 11)
            {
                characterBoss.SetActive(true);
            }
            else if (LevelsMissionManager.instance.currentMission == 12)
            {
                characterJohn.SetActive(true);
            }
            else if (LevelsMissionManager.instance.currentMission == 14)
            {
                characterMystery.SetActive(true);
            }
            else
            {
                characterLana.SetActive(true);
            }
        }
        else if (LevelsMissionManager.instance.currentStage == 1)
        {
            if (LevelsMissionManager.instance.currentMission == 10)
            {
                characterLana.SetActive(true);
            }
            else if (LevelsMissionManager.instance.currentMission == 14)
            {
                characterMystery.SetActive(true);
            }
            else
            {
                characterJohn.SetActive(true);
            }
        }
    }

}
