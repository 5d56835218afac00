/*
 * Runs the gameplay camera's two scripted moves and raises static events when they finish. At
 * level start it orbits the hero car while rising to height 8 until it faces the car's heading. It
 * then hands control to CameraControl and starts the game. GameOverAnimation disables
 * CameraControl, opens the end dialogue and glides the camera behind the car, firing
 * OnLevelSuccessAnimationFinish when it arrives.
 */
using UnityEngine;

public class GameplayCameraAnimation : MonoBehaviour {

	public delegate void OnAnimationFinish();
	public static event OnAnimationFinish OnLevelStartAnimationComplete;
	public static event OnAnimationFinish OnLevelSuccessAnimationFinish;

    public static GameplayCameraAnimation instance;
    public Transform target;
	public bool canMove;
    public float speed = 5.0f;
    public Vector3 rotationVec = Vector3.up;
    private Vector3 imaginaryPosition;
    private bool gameOverAnimation;
	// Cached fields
    private Transform myTransform;
	public Transform cam;

    void Awake() {
        instance = this;

        Camera.main.farClipPlane = 120;
    }

    void Start() {
        // Places the camera five units to the start point's left, facing the start point's right,
        // so the car is in view.
        imaginaryPosition = LevelProperty.instance.carStartPosition.TransformPoint(-5, 0, 0);
        transform.position = imaginaryPosition;
        transform.forward = LevelProperty.instance.carStartPosition.right;
        target = HeroCarProperty.instance.transform;

        myTransform = transform;
    }

    void OnDestroy()
    {
        instance = null;
    }

	void Update () {
        // A zero timescale freezes both animations.
        if (Time.deltaTime == 0) {
            return;
        }

        if (gameOverAnimation) {
            Vector3 destPos = target.TransformPoint(0, 3, -5);
            myTransform.position = Vector3.MoveTowards(myTransform.position, destPos, Time.deltaTime * 15);
            cam.LookAt(target.position);
            // MoveTowards lands exactly on the destination, so this equality does become true.
            if (myTransform.position == destPos) {
                if (OnLevelSuccessAnimationFinish != null) {
                    OnLevelSuccessAnimationFinish();
                }
                gameOverAnimation = false;
            }
        }

        if (canMove) {
            myTransform.RotateAround(target.transform.position, rotationVec, Time.deltaTime * speed);
			// A dot above 0.999 means within about 2.6 degrees of the car's heading.
			if (Vector3.Dot (myTransform.forward, target.forward) > 0.999f) {
				StopCameraAnimation ();
			}

			myTransform.position = Vector3.MoveTowards (myTransform.position, 
				new Vector3 (myTransform.position.x, 8, myTransform.position.z), Time.deltaTime);

			cam.LookAt (target.position);
		}
    }

    internal void StopCameraAnimation() {
        if (OnLevelStartAnimationComplete != null) {
            OnLevelStartAnimationComplete();
        }
        GetComponent<CameraControl>().enabled = true;
        GameManager.instance.StartGame();
		canMove = false;
        Camera.main.farClipPlane = 120;
    }

    internal void GameOverAnimation() {
        GetComponent<CameraControl>().enabled = false;

        gameOverAnimation = true;
        ScreenHandlerGameplay.instance.EnableDialogueScreen();
        DialogueScreen.instance.panelTweenScript.PlayReverse();
        DialogueScreen.instance.StartLevelEndDialogue();
        cam.transform.forward = target.forward;
    }
}
