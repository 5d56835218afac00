/*
 * Shows a bonus popup that rises five local units at 20 per second. It then hides itself and snaps
 * back so ActivateBonusEffect can replay it.
 */
using UnityEngine;

public class NearMissUIScript : MonoBehaviour {

    Vector3 startPos;
    Vector3 targetPos;
    void Awake() {
        
    }

    void Start() {
        startPos = transform.localPosition;
        targetPos = startPos;
        targetPos.y += 5;
    }

    void Update() {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, Time.deltaTime * 20);
        // MoveTowards reaches the target exactly, so this equality ends the rise.
        if (transform.localPosition.y == targetPos.y) {
            DeactivateGameObject();
        }
    }


    void DeactivateGameObject() {
        gameObject.SetActive(false);
        transform.localPosition = startPos;
    }

    public void ActivateBonusEffect() {
        gameObject.SetActive(true);
    }
}
