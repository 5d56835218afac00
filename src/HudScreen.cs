/*
 * Drives the in-race HUD. Awake hides the rivet and the direction arrow, and Start binds the
 * minimap blip and the speed source to the player car from HeroCarProperty. Update shows speed in
 * mph until the game is over. Other code calls the cash, near-miss and checkpoint methods, which
 * update labels and run delayed pop-in animations through coroutines. Enabling the HUD hides ads,
 * and disabling it shows them again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HudScreen : MonoBehaviour {

	public static HudScreen instance;

	public Text speedLabel;
	public Text moneyLabel;
	public Text checkpointLabel;

	public RectTransform arrowRect;
	public Blip playerBlip;

	public Slider healthSlider;
	internal VehicleParent vp;

	public Animation dropMadeText;
	public Animation outOfTimeText;

	public GameObject hudRivet;

	[Header("Animated Text")]
	public Text animatedMoneyLabel;
	public UITweenPosition animatedMoneyTween;
	public Text nearMissMoneyLabel;
	public UITweenPosition nearMissMoneyTween;

	[Header("Control Buttons")]
	public GameObject leftButton;
	public GameObject rightButton;

	[Header("Tutorial Helpers")]
	public GameObject minimapHelp;
	public GameObject cashHelp;
	public GameObject timerHelp;

	// Use this for initialization
	void Awake () {
		instance = this;
		hudRivet.SetActive (false);
		arrowRect.gameObject.SetActive (false);
	}

	void Start () {
		playerBlip.target = HeroCarProperty.instance.transform;
		// vp must be set before Update reads velMag; Start runs before the first Update.
		vp = HeroCarProperty.instance.transform.GetComponent<VehicleParent> ();
	}

	/// <summary>
	/// Mph value that makes SpeedSliderValue equal 1.
	/// </summary>
	float maxSpeed = 100;

	// Update is called once per frame
	void Update () {

		// At game over the arrow is hidden once and the speedometer stops updating.
		if (Game.gameState == GameState.GameOver) {
			if(arrowRect.gameObject.activeSelf)
			{
				arrowRect.gameObject.SetActive(false);
			}
			return;
		}

		#region Speedometer

		// 2.23694 converts metres per second to mph: a velMag of 20 gives 44.74, which rounds to
		// 45.
		float speedMph = Mathf.Round (vp.velMag * 2.23694f);
		speedLabel.text = speedMph.ToString ();

		#endregion

	}

	public void OnBackButtonPressed () {
		this.gameObject.SetActive (false);
	}

	public void ButtonRestart () {
		// The loading screen is shown before the current scene is loaded again by its build index.
		ScreenHandlerGameplay.instance.EnableLoadingScreen ();
		Application.LoadLevel (Application.loadedLevel);
		AudioManager.instance.buttonClickSound.Play ();
	}

	public void ButtonPauseGame () {
		GameManager.instance.PauseGame ();
		AudioManager.instance.buttonClickSound.Play ();
	}

	public void ButtonRestart11 () {
		Application.LoadLevel (Application.loadedLevel);
		AudioManager.instance.buttonClickSound.Play ();
	}

	#region Animated Cash Label

	internal void UpdateAnimatedText (int mCash) {
		// The text changes at once, but the label only appears after the coroutine's first delay.
		animatedMoneyLabel.text = "$" + mCash;
		StartCoroutine (AnimateDropMadeText());
	}

	/// <summary>
	/// Timeline: wait 0.52 s, show the label and scale it up from zero over 0.5 s, wait 0.52 s
	/// more, then play the position tween. Repeated calls run overlapping coroutines on the same
	/// label.
	/// </summary>
	IEnumerator AnimateDropMadeText () {		
		yield return new WaitForSeconds (0.52f);
		animatedMoneyLabel.gameObject.SetActive (true);
		iTween.ScaleFrom (animatedMoneyLabel.gameObject, Vector3.zero, 0.5f);

		yield return new WaitForSeconds (0.52f);
		animatedMoneyTween.PlayForwardDelayed ();
	}

	internal void UpdateNearMissCashValue (int mCash) {
		nearMissMoneyLabel.text = "$" + mCash;
		// Unity cannot start a coroutine on an inactive object, so while the HUD is hidden only
		// the text is updated.
		if(this.gameObject.activeSelf)
		{
			StartCoroutine (AnimateNearMissCashValue ());
		}
	}

	IEnumerator AnimateNearMissCashValue () {		
		nearMissMoneyLabel.gameObject.SetActive (true);
		iTween.ScaleFrom (nearMissMoneyLabel.gameObject, Vector3.zero, 0.5f);

		yield return new WaitForSeconds (0.52f);
		nearMissMoneyTween.PlayForwardDelayed ();
	}

	#endregion

	#region Money Label

	internal void UpdateCashLabel (int mCash) {
		moneyLabel.text = mCash.ToString();
	}

	#endregion

	#region CheckPoint Label

	internal void UpdateCheckPointLabel (int chkPointCount) {
		// The checkpoint panel stays hidden until the first update; a count of 3 shows "x3".
		if(!checkpointLabel.transform.parent.gameObject.activeSelf)
		{
			checkpointLabel.transform.parent.gameObject.SetActive(true);
		}
		checkpointLabel.text = string.Format("x{0}", chkPointCount);
	}

	#endregion

	#region Speed Settings

	/// <summary>
	/// A velMag of 22.35 m/s is about 50 mph, which gives 0.5 when maxSpeed is 100.
	/// </summary>
	float  SpeedSliderValue { get { return ((vp.velMag * 2.23694f) / maxSpeed); } }
	string SpeedString 		{ get { return ((vp.velMag * 2.23694f).ToString ("0")); } }

	#endregion

	void OnEnable () {
		AdsDemo.visibilityChangeAd (false);
	}

	void OnDisable () {
		AdsDemo.visibilityChangeAd (true);
	}

	internal void DisableDropMadeText () {
	}

	void OnDestroy () {
		instance = null;
	}
}
