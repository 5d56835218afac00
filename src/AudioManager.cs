/*
 * A persistent singleton that holds the game's sound sources, switches between menu and gameplay
 * music by scene index, and applies the stored sound setting. Awake keeps the first instance
 * across scene loads and destroys any later copy. Start handles the first scene and
 * OnLevelWasLoaded each later one, both treating build index 0 as the menu and 2 as gameplay.
 * End-of-mission sounds hide the gameplay music and use Invoke to bring back the menu music after
 * a delay. A Game.musicMuted value of 1 unmutes sources and any other value mutes them.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake, and other scripts reach the manager through it.
    /// </summary>
    public static AudioManager instance;
    private int previousLevel;

    public AudioSource buttonClickSound, gameOverCrashSound, gameOverTimeUpSound, checkpointSound, timerSound, gameplayMusic, mainMenuMusic, missionSuccessful;
    public AudioSource explodeSound, dustbinHitSound, trafficSound, carHitSound, cameraWooshSound, starSound, itemUnlockedSound, cashAdditionSound;

    void Awake()
    {
        if (instance == null)
        {
            // Runs before instance is assigned, and touches only this object's own serialized
            // sources.
            MuteUnmuteAudio();
            instance = this;
            DontDestroyOnLoad(transform.gameObject);
        }
        else
            Destroy(gameObject);
    }

     void Start()
    {
        // Application.loadedLevel is the build index of the active scene, and any index other than
        // 0 or 2 leaves the music untouched.
        int level = Application.loadedLevel;
        if (level == 0)
            PlayMainMenuSTK();

        else if (level == 2)
        {
            PlayGameplaySTK();
            // Sets every source in the scene to match the setting, as a later load of gameplay does.
            MuteGamePlayWhenAudioIsStopped();
        }

        previousLevel = level;
    }

    internal void PlayGameplaySTK()
    {
        if (missionSuccessful.isPlaying)
            missionSuccessful.Stop();
        // Gameplay music is activated and played explicitly, while PlayMainMenuSTK only toggles
        // objects and never calls Play on the menu source.
        gameplayMusic.gameObject.SetActive(true);
        gameplayMusic.Play();
        mainMenuMusic.gameObject.SetActive(false);
    }

    internal void PlayMainMenuSTK()
    {
        gameplayMusic.gameObject.SetActive(false);
        mainMenuMusic.gameObject.SetActive(true);
    }

    internal void PlayMissionSuccessMusic()
    {
        missionSuccessful.Play();
        gameplayMusic.gameObject.SetActive(false);
        // Invoke calls PlayMainMenuSTK by name after the given number of seconds, and here that
        // delay is the time-up clip's length.
        Invoke("PlayMainMenuSTK",gameOverTimeUpSound.clip.length);
    }

    internal void PlayGameOverTimeUp()
    {
        gameOverTimeUpSound.Play();
        gameplayMusic.gameObject.SetActive(false);
        Invoke("PlayMainMenuSTK", gameOverTimeUpSound.clip.length);
    }

    internal void PlayGameOverCrashSound()
    {
        gameOverCrashSound.Play();
        gameplayMusic.gameObject.SetActive(false);
        Invoke("PlayMainMenuSTK", gameOverTimeUpSound.clip.length);
    }

    void OnLevelWasLoaded(int level)
    {
        // A copy destroyed in Awake can still receive this call, so it acts only when some
        // instance is registered.
        if (instance != null)
        {
            if (level == 0)
            {
                // Going back to the menu unmutes every active source when the setting is 1, which
                // undoes a MuteGamePlay left over from pausing.
                UnmuteMuteGamePlay();
                PlayMainMenuSTK();
            }
            else if (level == 2)
            {
                PlayGameplaySTK();
                MuteGamePlayWhenAudioIsStopped();
            }
        }
        previousLevel = level;
    }

    // MUSIC
    internal void MuteUnmuteAudio()
    {
        // The setting is read inverted: musicMuted 1 gives mute false, and 0 or any other value
        // gives mute true.
        bool muteMusic;
        if (Game.musicMuted == 1)
        {
            muteMusic = false;
        }
        else
            muteMusic = true;

        buttonClickSound.mute = muteMusic;
        gameOverCrashSound.mute = muteMusic;
        gameOverTimeUpSound.mute = muteMusic;
        checkpointSound.mute = muteMusic;
        timerSound.mute = muteMusic;
        gameplayMusic.mute = muteMusic;
        mainMenuMusic.mute = muteMusic;
        missionSuccessful.mute = muteMusic;
        explodeSound.mute =  muteMusic;
        dustbinHitSound.mute =  muteMusic;
        trafficSound.mute =  muteMusic;
        carHitSound.mute =  muteMusic;
        cameraWooshSound.mute =  muteMusic;
        starSound.mute =  muteMusic;
        itemUnlockedSound.mute =  muteMusic;
        cashAdditionSound.mute = muteMusic;
    }

    internal void MuteGamePlayWhenAudioIsStopped()
    {
        bool muteMusic;
        if (Game.musicMuted == 1)
        {
            muteMusic = false;
        }
        else
            muteMusic = true;

        // FindObjectsOfType returns only active sources, so sources that are inactive or spawned
        // later keep their own mute state.
        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        foreach (AudioSource ss in audios)
        {
            ss.mute = muteMusic;
        }
    }

    // mute game  play
    internal void MuteGamePlay()
    {
        // Used on pause: with sound on (setting 1) every active source is muted, and otherwise the
        // method returns without changing anything.
        bool muteMusic;
        if (Game.musicMuted == 1)
        {
            muteMusic = true;
        }
        else
            return;

        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        foreach (AudioSource ss in audios)
        {
            ss.mute = muteMusic;
        }
    }

    internal void UnmuteMuteGamePlay()
    {
        // Used on resume and on returning to the menu: with sound on (setting 1) every active
        // source is unmuted, and otherwise nothing changes.
        bool muteMusic;
        if (Game.musicMuted == 1)
        {
            muteMusic = false;
        }
        else
            return;

        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        foreach (AudioSource ss in audios)
        {
            ss.mute = muteMusic;
        }
    }
}
