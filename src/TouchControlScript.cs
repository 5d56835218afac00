/*
 * Turns screen touches into a cross-platform virtual steer axis. Touches in the left or right half
 * of the screen push the axis toward −1 or +1, and lifting a finger resets it to zero. The axis is
 * shared by name through CrossPlatformInputManager: it is reused if already registered and removed
 * when this component is disabled.
 */
using UnityEngine;


public class TouchControlScript : MonoBehaviour {

    private Rect leftRect;
    private Rect rightRect;

    public float yOffset = 0.9f;

    public Vector2 buttonScale;

    public string axisName = "Horizontal";

    public float sensitivity = 1f;

    UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis m_Axis;

    // Use this for initialization
    void Start ()
    {
        // Screen coordinates start at the bottom left, so both halves cover the lower yOffset
        // share of the height, for example 972 of 1080 pixels, which leaves the top strip out.
        // Sizes are read only once, at Start.
        leftRect = new Rect(0f, 0f, Screen.width * 0.5f, Screen.height * yOffset);
        rightRect = new Rect(Screen.width * 0.5f, 0f, Screen.width * 0.5f, Screen.height * yOffset);
    }

    void Update ()
    {
        if (Game.gameState == GameState.GameOver)
        {
            return;
        }

        if (Game.gameState != GameState.Running)
        {
            return;
        }

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                // Each active touch steps the axis by sensitivity × deltaTime, so two fingers on
                // one side move it twice as fast, and one finger on each side cancels out.
                if (leftRect.Contains(touch.position))
                {
                    // steer left
                    m_Axis.Update(Mathf.MoveTowards(m_Axis.GetValue, -1f, sensitivity * Time.deltaTime));
                }
                else if (rightRect.Contains(touch.position))
                {
                    // steer right
                    m_Axis.Update(Mathf.MoveTowards(m_Axis.GetValue, 1f, sensitivity * Time.deltaTime));
                }

                if (rightRect.Contains(touch.position) && leftRect.Contains(touch.position))
                {
                    // enable e break
                    Debug.Log("Double tap ");
                    HudScreen.instance.vp.SetEbrake(1f);
                }
            }

            // reset axis on finger release
            if (touch.phase == TouchPhase.Ended)
            {
                m_Axis.Update(0f);
            }
        }
    }

    void OnEnable()
    {
        if (!UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.AxisExists(axisName))
        {
            m_Axis = new UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis(axisName);

            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.RegisterVirtualAxis(m_Axis);
        }
        else
        {
            m_Axis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxisReference(axisName);
        }
    }

    void OnDisable()
    {
        m_Axis.Remove();
    }
}
