// Stands in for the iTween tween plug-in: ScaleTo and ScaleFrom scale an object over time.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float duration, elapsed;

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Start(target, target.transform.localScale, scale, time);
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Start(target, scale, target.transform.localScale, time);
	}

	static void Start(GameObject target, Vector3 from, Vector3 to, float time)
	{
		iTween old = target.GetComponent<iTween>();
		if (old) { target.transform.localScale = old.to; Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t.from = from; t.to = to; t.duration = time;
		target.transform.localScale = from;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
		// Interpolates linearly in this stub, unlike iTween, whose default ease type is
		// easeOutExpo.
		transform.localScale = Vector3.Lerp(from, to, k);
		if (k >= 1f) Destroy(this);
	}
}
