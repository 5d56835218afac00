/*
 * Advances the tutorial when its trigger meets a GateTrigger. In state 1 it shows the steering
 * dialogue, sets the button panel's fader alpha to 1 and starts the blinking. In state 2 it shows
 * the destination dialogue, fades the buttons out and starts the HUD helper sequence.
 */
using UnityEngine;

public class TutorialProperty : MonoBehaviour
{
    public GameTutorial tutorialObject;

    // Use this for initialization
    void Start ()
    {
        tutorialObject = transform.parent.GetComponent<GameTutorial>();
    }

    void OnTriggerEnter(Collider mCollider)
    {
        if (mCollider.gameObject.CompareTag("GateTrigger"))
        {
            if (GameManager.instance.tutorialState == 1)
            {
                DialogueScreen.instance.StartTutorialDialogue("Control the car by tapping left and right side of the screen");
                HudScreen.instance.leftButton.transform.parent.GetComponent<UIFaderScript>().cg.alpha = 1f;
                tutorialObject.AnimateButtons();
                GameManager.instance.tutorialState = 2;
            }
            else if (GameManager.instance.tutorialState == 2)
            {
                DialogueScreen.instance.StartTutorialDialogue("Reach the flag on the map, get there fast John, we have limited time!!");
                HudScreen.instance.leftButton.transform.parent.GetComponent<UIFaderScript>().cg.alpha = 0f;
                tutorialObject.AnimateHUDElements();
                GameManager.instance.tutorialState = 3;
            }

            // Destroys this trigger's own object after any gate, so each instance acts only once.
            Destroy(gameObject);
        }
    }
}
