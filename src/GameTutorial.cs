/*
 * Drives the tutorial's timed HUD sequence. TutorialProperty calls AnimateButtons at the first
 * gate, which blinks the left and right steer buttons until a mouse press in tutorial state 2 sets
 * Time.timeScale to Game.timeScaleInGame. It calls AnimateHUDElements at the second gate, which
 * uses Invoke to show the minimap, timer and cash helpers one after another and clears them after
 * six seconds. Both entry points also release the hero car's brake and reverse the dialogue panel
 * tween after a delay.
 */
using UnityEngine;
using System.Collections;

public class GameTutorial : MonoBehaviour {
    public bool blink = false;
    private float startTime;
    private bool canAnimate = false;
    private float delay = 0.5f;
    private bool stopInput;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // stopInput makes this fire only once per AnimateButtons call, and the press also sets
        // canAnimate false so the blink loop below stops.
        if (!stopInput && GameManager.instance.tutorialState == 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Time.timeScale = Game.timeScaleInGame;
                canAnimate = false;

                HudScreen.instance.leftButton.SetActive(canAnimate);
                HudScreen.instance.rightButton.SetActive(canAnimate);

                stopInput = true;
            }
        }

        if (!canAnimate)
        {
            return;
        }

        // Real time keeps the blink pace independent of Time.timeScale. Because startTime is
        // pushed delay into the future, toggles come 2 × delay apart: a toggle at 10.0 s sets
        // startTime to 10.5, so the next one fires after 11.0 s. The first toggle after
        // AnimateButtons comes 0.5 s in.
        if (Time.realtimeSinceStartup - startTime > delay)
        {
            blink = !blink;

            HudScreen.instance.leftButton.SetActive(blink);
            HudScreen.instance.rightButton.SetActive(!blink);

            if (HudScreen.instance.leftButton.activeSelf)
            {
                iTween.ScaleFrom(HudScreen.instance.leftButton, Vector3.zero, 0.3f);
            }

            if (HudScreen.instance.rightButton.activeSelf)
            {
                iTween.ScaleFrom(HudScreen.instance.rightButton, Vector3.zero, 0.3f);
            }

            startTime = Time.realtimeSinceStartup + delay;
        }
    }

    public void AnimateButtons()
    {
        canAnimate = true;
        startTime = Time.realtimeSinceStartup;

        HudScreen.instance.leftButton.SetActive(!canAnimate);
        HudScreen.instance.rightButton.SetActive(!canAnimate);

        stopInput = false;

        Invoke("ResetBraking", 2f);
    }

    public void AnimateHUDElements()
    {
        canAnimate = false;

        HudScreen.instance.arrowRect.gameObject.SetActive(true);

        stopInput = false;

        // Invoke delays run on scaled game time, so the helpers appear at 1.5, 3.5 and 4.5 s of
        // game time.
        Invoke("AnimateMinimap", 1.5f);
        Invoke("AnimateTimeHelper", 3.5f);
        Invoke("AnimateMoneyHelper", 4.5f);
        Invoke("ResetBrakingAndClearHUD", 6f);
    }

    private void AnimateTimeHelper()
    {
        HudScreen.instance.timerHelp.transform.localScale = Vector3.zero;
        HudScreen.instance.timerHelp.SetActive(true);

        iTween.ScaleTo(HudScreen.instance.timerHelp, Vector3.one, 1f);
    }

    private void AnimateMoneyHelper()
    {
        HudScreen.instance.cashHelp.transform.localScale = Vector3.zero;
        HudScreen.instance.cashHelp.SetActive(true);

        iTween.ScaleTo(HudScreen.instance.cashHelp, Vector3.one, 1f);
    }

    private void AnimateMinimap()
    {
        HudScreen.instance.minimapHelp.transform.localScale = Vector3.zero;
        HudScreen.instance.minimapHelp.gameObject.SetActive(true);

        iTween.ScaleFrom(MiniMapScript.instance.transform.parent.Find("Blips/DestinationBlip").gameObject, Vector3.one * 20f, 2f);
        iTween.ScaleTo(HudScreen.instance.minimapHelp.gameObject, Vector3.one, 1f);
    }

    private void ResetBrakingAndClearHUD()
    {
        HeroCarProperty.instance.vp.SetBrake(0f);
        DialogueScreen.instance.panelTweenScript.PlayReverse();

        HudScreen.instance.minimapHelp.gameObject.SetActive(false);

        HudScreen.instance.cashHelp.SetActive(false);

        HudScreen.instance.timerHelp.SetActive(false);
    }

    private void ResetBraking()
    {
        HeroCarProperty.instance.vp.SetBrake(0f);
        DialogueScreen.instance.panelTweenScript.PlayReverse();
    }

    private IEnumerator CalculateTime()
    {
        yield return null;
    }
}
