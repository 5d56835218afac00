/*
 * Fades a canvas group out after the gameplay level-start camera animation finishes. The event
 * sets alpha to 1, Update eases it toward 0, and below 0.1 it snaps to 0 and deactivates the
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIFaderScript : MonoBehaviour
{
    internal CanvasGroup cg;
    bool canFade = false;
    public float fadeSpeed = 0.5f;
    // Use this for initialization
    void Awake ()
    {
        cg = gameObject.GetComponent<CanvasGroup>();
        canFade = false;
        cg.alpha = 0;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (canFade)
        {
            cg.alpha = Mathf.Lerp(cg.alpha, 0, fadeSpeed * Time.deltaTime);
            if (cg.alpha<0.1f)
            {
                cg.alpha = 0;
                canFade = false;
                gameObject.SetActive(false);
            }
        }
	}

    private void OnEnable()
    {
        GameplayCameraAnimation.OnLevelStartAnimationComplete += StartFading;
    }

    private void OnDisable()
    {
        GameplayCameraAnimation.OnLevelStartAnimationComplete -= StartFading;
    }

    void StartFading()
    {
        // At stage 0, mission 0 the fade is skipped and the group keeps the alpha of 0 set in
        // Awake.
        if (LevelsMissionManager.instance.currentStage == 0 && LevelsMissionManager.instance.currentMission == 0)
        {
            return;
        }

        cg.alpha = 1;
        canFade = true;
    }

    private void OnDestroy()
    {
    }
}
