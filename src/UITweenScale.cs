using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scales from fromScale to toScale over duration seconds, starting after startDelay. PlayForward
/// is invoked by name.
/// </summary>
public class UITweenScale : MonoBehaviour {

	Transform myTransform;
	public Vector3 fromScale = Vector3.zero;
	public Vector3 toScale = Vector3.one;
	public float startDelay = 1.0f;
	public float duration = 1.0f;
	public AnimationCurve curve;
	Vector3 deltaScale;
	float timer;
	bool canScale;
	public UnityEvent onFinished;
	// Use this for initialization
	void Start () {
		myTransform = transform;
		myTransform.localScale = fromScale;
		Invoke("PlayForward", startDelay);
		deltaScale = toScale - fromScale;
	}
	
	// Update is called once per frame
	void Update () {
		if (!canScale)
		{
			return;
		}
		// Uses scaled time. A duration of 0 makes the step infinite, which clamps to 1 and
		// finishes on the first frame.
		timer += (Time.deltaTime) * (1 / duration);
		timer = Mathf.Clamp01(timer);
		myTransform.localScale = fromScale + deltaScale * curve.Evaluate(timer);
		if (timer >= 1)
		{
			canScale = false;
			if(onFinished!=null)
			{
				onFinished.Invoke();
			}
		}
	}

	void PlayForward()
	{
		canScale = true;
	}
	void PlayReverse()
	{
		// Heads back to the old fromScale from wherever the object is now, restarting the timer.
		canScale = true;
		toScale = fromScale;
		fromScale = myTransform.localScale;
		deltaScale = toScale - fromScale;
		timer = 0;
	}
}
