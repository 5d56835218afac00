using UnityEngine;

public class LevelProperty : MonoBehaviour {

    // singleton instance
    public static LevelProperty instance;

    public Transform carStartPosition;
	public Transform destinationTarget;

    public int[] money;


    public bool tutorialLevel;

    public float timeThreeStar = 35f;

    public float levelTime = 30f;

    [Range(0f, 1f)]
    public float carHealthComplete = 0.8f;

    private float levelCompleteTime;
    private float health;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
		CreateFinalDestinationBlip ();
    }

    /*
     * Compute player rating based on car health and time to complete the level
     * 3 star when car health is above threshold value && level completion time is less than threshold value
     * 2 star when only one of these two conditions holds
     * 1 star in all other cases
     */
    internal int ComputePlayerRating()
    {
        // Elapsed time is the allotted time minus what remains on the timer; a negative allotment
        // means the timer counts up, so its current value is already the elapsed time.
        levelCompleteTime = GameTimer.instance.timeForLevel - GameTimer.instance.currentTime;

        if (GameTimer.instance.timeForLevel < 0f) {
            levelCompleteTime = GameTimer.instance.currentTime;
        }

        // Rounds to two decimals, e.g. 12.3456 becomes 12.35, so the stored time matches the shown
        // value.
        levelCompleteTime = Mathf.Round(levelCompleteTime * 100f) / 100f;

        health = DamageReceiver.instance.HealthDamageRatio;

        // Three stars need both health at or above carHealthComplete and a time under
        // timeThreeStar; two stars need one of them. With 0.8 and 35: health 0.9 at 40 seconds
        // gives 2.
        if (health >= carHealthComplete && levelCompleteTime < timeThreeStar) {
            return 3;
        }

        if (health >= carHealthComplete || levelCompleteTime < timeThreeStar) {
            return 2;
        }

        return 1;
    }

    public float GetLevelCompleteTime
    {
        get
        {
            return levelCompleteTime;
        }
    }

    public float GetHealth
    {
        get
        {
            return health;
        }
    }

	public void CreateFinalDestinationBlip()
	{
		// Depends on a "Blips/DestinationBlip" child under the minimap's parent; Find returns null
		// if that path is renamed.
		GameObject destinationBlip = MiniMapScript.instance.transform.parent.Find ("Blips/DestinationBlip").gameObject;

		Blip destB = destinationBlip.GetComponent<Blip> ();
		destB.SetTarget (destinationTarget);
	}

    void OnDestroy()
    {
        instance = null;
    }
}
