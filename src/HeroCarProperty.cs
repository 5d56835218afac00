/*
 * Applies the saved paint and wheel offset to the player car at Awake. Until game over, it scales
 * the minimap zoom and the HUD arrow down with speed each frame. It also runs a near-miss combo
 * that pays money for each miss and resets after timeout seconds without one.
 */
using UnityEngine;

public class HeroCarProperty : MonoBehaviour {

    public static HeroCarProperty instance;
    public MeshRenderer carBoyMesh;
    public int nearHits;
    public float timeout = 3;
    public bool startCombo;

    internal VehicleParent vp;
    int moneyEarned;

    void Awake() {
        vp = GetComponent<VehicleParent>();

        instance = this;
        carBoyMesh.sharedMaterial.SetColor("_Color", GameVariables.gvCarColor);
        carBoyMesh.sharedMaterial.SetColor("_Color_Temp", GameVariables.gvCarColor);
        // Each wheel mesh is expected two children below its wheel.
        foreach (Wheel wheel in vp.wheels)
            wheel.transform.GetChild(0).transform.GetChild(0).
            GetComponent<MeshRenderer>().sharedMaterial.SetTextureOffset("_MainTex", new Vector2(GameVariables.gvWheelOffset, 0));
    }

    void Update() {
        if (Game.gameState == GameState.GameOver) {
            return;
        }
        // At rest the zoom is 0.5 and the arrow scale 1.09; at velMag 30 they are about 0.30 and
        // 0.75.
        MiniMapScript.instance.zoom = 0.5f - 0.2F * (vp.velMag * 2.24f / 67);
        float mScaleSpeed = 1.09f - 0.62F * (vp.velMag * 2.24f / 121);
        HudScreen.instance.arrowRect.localScale = mScaleSpeed * Vector3.one;
    }

    internal void StartCombo() {
        // The first miss pays 50 and starts the combo, and later misses pay nearHits * 50, giving
        // 50, 100, 150. Each call restarts the timeout.
        if (startCombo) {
            nearHits++;
            moneyEarned = nearHits * 50;
        }
        if (!startCombo) {
            startCombo = true;
            moneyEarned = 50;
        }
        if (!IsInvoking("DeactivateCombo")) {
            Invoke("DeactivateCombo", timeout);
        }
        else {
            CancelInvoke("DeactivateCombo");
            Invoke("DeactivateCombo", timeout);
        }
        ScoreVelrinorManager.instance.AddMoney(moneyEarned);
    }

    private void DeactivateCombo() {
        startCombo = false;
        nearHits = 0;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
