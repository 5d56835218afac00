/*
 * Turns world positions into minimap coordinates centred on the hero car, and rotates them with
 * the car's heading unless rotation is locked. Start keeps the minimap object for the current
 * stage and destroys the other. LateUpdate refreshes the rotation basis that GetTransformPoint
 * reads.
 */
using UnityEngine;


public class MiniMapScript : MonoBehaviour {

	public static MiniMapScript instance;

	public Transform target;

	public bool lockMapRotation;

    public GameObject miniMap1;

    public GameObject miniMap2;
	
	public float zoom = 5;

	/// <summary>
	/// The basis starts as identity, so while rotation is locked the map keeps its initial
	/// orientation.
	/// </summary>
	private Vector2 xRotation = Vector2.right;
	private Vector2 yRotation = Vector2.up;

	public bool clampCircular = true;
	
	void Awake()
	{
		instance = this;
	}

	void Start () {
		target = HeroCarProperty.instance.transform;

        // Any stage other than 0 or 1 leaves both minimap objects as they are.
        if (LevelsMissionManager.instance.currentStage == 0)
        {
            miniMap1.SetActive(true);
            Destroy(miniMap2);
        }

        else if(LevelsMissionManager.instance.currentStage == 1)
        {
            miniMap2.SetActive(true);
            Destroy(miniMap1);
        }

	}

	void LateUpdate()
	{
		if (lockMapRotation)
			return;

		xRotation = new Vector2 (target.right.x, -target.right.z);
		yRotation = new Vector2 (-target.forward.x, target.forward.z);
	}

	public Vector2 GetTransformPoint(Vector3 mPosition)
	{
		Vector3 dist = mPosition - target.position;
		// Example: an offset of (2,0,3) with the identity basis and zoom 5 gives (2,3)*5 =
		// (10,15).
		Vector2 maskPoint = dist.x * xRotation;
		maskPoint += dist.z * yRotation;
		maskPoint *= zoom;
        
		return maskPoint;
	}

	public Vector2 ClampInBounds(Vector2 point)
	{
		Rect mRect = GetComponent<RectTransform> ().rect;

		if (!clampCircular) {
			point = Vector2.Max (point, mRect.min);
			point = Vector2.Min (point, mRect.max);
			return point;
		}

		// The circular clamp uses a fixed radius of 64 and ignores the rect size.
		return Vector2.ClampMagnitude (point, 64);
        
    }

	public Vector3 GetTransformRotation(Vector3 mRotation)
	{
		if (lockMapRotation)
			return new Vector3 (0f, 0f, -mRotation.y);
		else
			return new Vector3 (0f, 0f, target.eulerAngles.y - mRotation.y);
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
