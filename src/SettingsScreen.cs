/*
 * Runs the settings panel. Each of its three toggles keeps a signed state that flips when
 * multiplied by -1, with the knob placed at x = 20 × state. Only the music toggle is written back
 * to Game and saved, and it also calls the audio manager; the sound and quality toggles only move
 * their knobs. Back returns to the main menu and re-enables the environment, and the link buttons
 * play a click and open external pages.
 */
using UnityEngine;

public class SettingsScreen : MonoBehaviour
{
    public static SettingsScreen instance;
    public RectTransform musicBtn;
    public RectTransform soundBtn;
    public RectTransform qualityBtn;
    public GameObject rivetAnimate;
    int musicBtnState = 1;
    int soundBtnState = 1;
    int qualityBtnState = 1;

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        // Only the music state is restored from Game. With a stored value of 1 the knob sits at x
        // 20, and a toggle flips it to -1 and x -20.
        musicBtnState = Game.musicMuted;
        musicBtn.anchoredPosition = new Vector2(20 * musicBtnState, 0);
        soundBtn.anchoredPosition = new Vector2(20 * soundBtnState, 0);
        qualityBtn.anchoredPosition = new Vector2(20 * qualityBtnState, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnBackButtonPressed()
    {
        ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
        this.gameObject.SetActive(false);
        StuffHolder.instance.EnableEnvironment();
        AudioManager.instance.buttonClickSound.Play();
    }

    public void BtnDisableSettingsScreen()
    {
        // Invoke finds the method by its name string after 0.5 s, so renaming OnBackButtonPressed
        // would silently stop this from working, with no compile error.
        Invoke("OnBackButtonPressed", 0.5f);
    }

    public void ToggleSoundButton()
    {
        soundBtnState *= -1;
        soundBtn.anchoredPosition = new Vector2(20 * soundBtnState, 0);
        AudioManager.instance.buttonClickSound.Play();
    }

    public void ToggleMusicButton()
    {
        musicBtnState *= -1;
        musicBtn.anchoredPosition = new Vector2(20 * musicBtnState, 0);
        // Game.musicMuted is set before MuteUnmuteAudio is called, and it is saved so the next
        // Start restores the same knob position.
        Game.musicMuted = musicBtnState;
        AudioManager.instance.MuteUnmuteAudio();
        AudioManager.instance.buttonClickSound.Play();
        Game.SaveMusicStatus();
    }

    public void ToggleQualitySettingButton()
    {
        qualityBtnState *= -1;
        qualityBtn.anchoredPosition = new Vector2(20 * qualityBtnState, 0);
        AudioManager.instance.buttonClickSound.Play();
    }
    public void BtnFacebook()
    {
        AudioManager.instance.buttonClickSound.Play();
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

    public void BtnTwitter()
    {
        AudioManager.instance.buttonClickSound.Play();
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    public void BtnRateGame()
    {
        RateGameHotfoot.RateNowStatic();
    }

    public void BtnMoreGames()
    {
        AudioManager.instance.buttonClickSound.Play();
        string link = "https://play.google.com/store/search?q=pub:EXAMPLESTUDIO";
        Application.OpenURL(link);
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
