using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level clock on the HUD: counts down from the level's time and ends the game at 0; a negative
/// level time counts up instead.
/// </summary>
public class GameTimer : MonoBehaviour
{
	public static GameTimer instance;
	public Text timerText;
	public float extraTimePursuit = 10f;
	internal float timeForLevel;
	internal float currentTime;
	internal float TotalTimeInLevel;
	bool isRunning;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		timeForLevel = LevelProperty.instance.levelTime;
		currentTime = timeForLevel < 0f ? 0f : timeForLevel;
		ShowTime();
	}

	void Update()
	{
		if (!isRunning)
			return;
		TotalTimeInLevel += Time.deltaTime;
		if (timeForLevel < 0f)
		{
			currentTime += Time.deltaTime;
			ShowTime();
			return;
		}
		currentTime -= Time.deltaTime;
		if (currentTime <= 0f)
		{
			currentTime = 0f;
			isRunning = false;
			timerText.text = "0";
			GameManager.instance.GameOver(true);
			return;
		}
		ShowTime();
	}

	void ShowTime()
	{
		// Whole seconds, rounded up, so the label reads "0" only once the time is over.
		timerText.text = Mathf.CeilToInt(currentTime).ToString();
	}

	internal void StartTimer()
	{
		isRunning = true;
	}

	internal void SuspendBGOperations()
	{
		isRunning = false;
	}

	internal void AddExtraTimePursuit()
	{
		currentTime += extraTimePursuit;
		ShowTime();
	}

	void OnDestroy()
	{
		instance = null;
	}
}
