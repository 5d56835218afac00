using UnityEngine;

/// <summary>
/// Minimap marker that follows its target each frame, clamped to the map.
/// </summary>
public class Blip : MonoBehaviour
{
	public Transform target;
	RectTransform myRect;

	void Start()
	{
		myRect = GetComponent<RectTransform>();
	}

	public void SetTarget(Transform mTarget)
	{
		target = mTarget;
	}

	void LateUpdate()
	{
		if (target == null || MiniMapScript.instance == null)
			return;
		Vector2 point = MiniMapScript.instance.GetTransformPoint(target.position);
		myRect.anchoredPosition = MiniMapScript.instance.ClampInBounds(point);
		myRect.localEulerAngles = MiniMapScript.instance.GetTransformRotation(target.eulerAngles);
	}
}
