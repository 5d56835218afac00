/*
 * Tweens a RectTransform's anchored position from fromPosition to toPosition along an animation
 * curve, stepping in FixedUpdate by a fixed amount per call. It starts itself after startDelay
 * seconds when playOnStart is set, or it is started by PlayForward, PlayReverse or
 * PlayForwardDelayed. PlayForwardDelayed times its delay on the real clock. onFinished is invoked
 * once the timer reaches 1.
 */
using UnityEngine;
using UnityEngine.Events;

public class UITweenPosition : MonoBehaviour
{
	RectTransform myTransform;
    Vector3 startPosition;
	public Vector3 fromPosition;
	public Vector3 toPosition;
	public float startDelay = 1.0f;
	public float duration = 1.0f;
	public AnimationCurve curve;
	Vector3 deltaPosition;
	public float timer;
	bool move;
	public bool playOnStart = true;
	bool startRecordTime;
	public UnityEvent onFinished;
	float startTime;
    public bool ignoreTimeScale = false;

    // Use this for initialization
    void Awake ()
	{
		myTransform = transform.GetComponent<RectTransform>();
		// A zero fromPosition means the tween starts from wherever the object already is; any
		// other value is applied to the object immediately.
		if (fromPosition == Vector3.zero)
		{
			fromPosition = myTransform.anchoredPosition;
		}
		else
		{
			myTransform.anchoredPosition = fromPosition;
		}
	}

	private void Start()
	{
        startPosition = fromPosition;
        if (playOnStart)
		{
			Invoke("PlayForward", startDelay);
		}
		deltaPosition = toPosition - startPosition;
	}

	void Update ()
	{
		// FixedUpdate does not run while the time scale is zero, so a tween that ignores it steps
		// once a frame from here then.
		if (ignoreTimeScale && Time.timeScale == 0)
		{
			FixedUpdate();
		}
	}

	void FixedUpdate ()
	{
        // The delayed start counts startDelay on the real clock, so the time scale does not
        // stretch or halt the wait.
        if (startRecordTime && ignoreTimeScale && !move)
        {
            float deltaTime = Time.realtimeSinceStartup - startTime;
            if (deltaTime> startDelay)
            {
                move = true;
                startRecordTime = false;
            }
        }
		
		if (!move)
		{
			return;
		}
        // The timer advances 0.015 / duration per call instead of by elapsed time. With a duration
        // of 1, it takes 67 calls (1 / 0.015 ≈ 66.7) to reach 1.
        float unitTime = 0.015f;
        timer += (unitTime) * (1 / duration);
		timer = Mathf.Clamp01(timer);
        myTransform.anchoredPosition = startPosition + deltaPosition * curve.Evaluate(timer);
		if (timer>=1)
		{
			move = false;
            if(onFinished!=null)
            {
                onFinished.Invoke();
            }
		}
	}
    internal void PlayForward()
    {
        myTransform = transform.GetComponent<RectTransform>();
        if (fromPosition == Vector3.zero)
        {
            fromPosition = myTransform.anchoredPosition;
        }
        else
        {
            myTransform.anchoredPosition = fromPosition;
        }
        startPosition = fromPosition;
        move = true;
        deltaPosition = toPosition - startPosition;
    }

    internal void PlayReverse()
    {
        // Clearing onFinished keeps the reverse run from repeating the forward run's finishing
        // actions.
        onFinished = null;
        move = true;
        toPosition = fromPosition;
        fromPosition = myTransform.anchoredPosition;
        startPosition = fromPosition;
        deltaPosition = toPosition - startPosition;
        timer = 0;
    }

    internal void SetTransform()
    {
        myTransform.anchoredPosition = fromPosition;
        this.enabled = true;
    }

    public void PlayForwardDelayed()
    {
        if (fromPosition == Vector3.zero)
        {
            fromPosition = myTransform.anchoredPosition;
        }
        else
        {
            myTransform.anchoredPosition = fromPosition;
        }
        startPosition = fromPosition;
        ignoreTimeScale = true;
        move = false;
        startRecordTime = true;
        startTime = Time.realtimeSinceStartup;
        deltaPosition = toPosition - startPosition;
    }
    public void ResetPosition()
    {
        // Deactivating the object and zeroing timer, move and startRecordTime return the tween to
        // its unplayed state.
        this.gameObject.SetActive(false);
        myTransform.anchoredPosition = fromPosition;
        timer = 0;
        move = false;
        startRecordTime = false;
    }
}
