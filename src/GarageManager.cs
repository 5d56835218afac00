/*
 * Shows the selected car on the garage podium and applies paint and wheel choices, storing them in
 * GameVariables. The left and right buttons step through carModels without wrapping, rebuild the
 * podium car and store the index in Game.currentCarIndex for gameplay. Each rebuild refreshes the
 * optional garage UI, replaces the previous model, then reapplies the saved colour and wheel
 * offset.
 */
using UnityEngine;
using System.Collections;

public class GarageManager : MonoBehaviour {

    public static GarageManager instance;
    public GameObject[] carModels;
    public int currentCarIndex;
    public GameObject lastCar;
    public Transform carPod;
    public Material carBodyMtl;
    public Material wheelFLMtl, wheelFRMtl, wheelRRMtl, wheelRLMtl;


    void Awake() {
        instance = this;
        // The loading screen shown here is hidden at the end of the podium build.
        if (ScreenHandlerMainMenu.instance) {
            ScreenHandlerMainMenu.instance.EnableLoadingScreen();
        }
    }

	// Use this for initialization
	void Start () {
        currentCarIndex = Game.currentCarIndex;
        GenerateCarOnPodium();
	}

    void GenerateCarOnPodium() {
        LoadCarProperties();
        if (lastCar != null) {
            Destroy(lastCar);
        }
        GameObject temp = Instantiate(carModels[currentCarIndex]);
        temp.transform.parent = carPod;
        temp.transform.localPosition = new Vector3(0.0f, -0.5f, 0.0f);
        temp.transform.localRotation = Quaternion.identity;
        temp.transform.localScale = Vector3.one;

        MeshRenderer[] allMesh = temp.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer m in allMesh) {
            m.gameObject.layer = 11;
        }

        //Set Shared
        carBodyMtl = temp.transform.Find("Car_Body").GetComponent<MeshRenderer>().sharedMaterial;
        wheelFLMtl = temp.transform.Find("Wheel_FL").GetComponent<MeshRenderer>().sharedMaterial;
        wheelFRMtl = temp.transform.Find("Wheel_FR").GetComponent<MeshRenderer>().sharedMaterial;
        wheelRRMtl = temp.transform.Find("Wheel_RR").GetComponent<MeshRenderer>().sharedMaterial;
        wheelRLMtl = temp.transform.Find("Wheel_RL").GetComponent<MeshRenderer>().sharedMaterial;

		//Set Last Value
		carBodyMtl.SetColor("_Color_Temp", GameVariables.gvCarColor);
		carBodyMtl.SetColor("_Color", GameVariables.gvCarColor);
		ChangeCarTyres(GameVariables.gvWheelOffset);

        lastCar = temp;

        if (ScreenHandlerMainMenu.instance && ScreenHandlerMainMenu.instance.loadingScreen!=null) {
            ScreenHandlerMainMenu.instance.loadingScreen.SetActive(false);
        }
    }


    public void RestartLevel() {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void RightButton() {
        if (currentCarIndex < carModels.Length - 1) {
            currentCarIndex++;
            GenerateCarOnPodium();
            // The rebuild reads the local index, so Game.currentCarIndex is set afterwards.
            Game.currentCarIndex = currentCarIndex;
            AudioManager.instance.buttonClickSound.Play();
        }
    }

    public void LeftButton() {
        if (currentCarIndex > 0) {
            currentCarIndex--;
            GenerateCarOnPodium();
            Game.currentCarIndex = currentCarIndex;
            AudioManager.instance.buttonClickSound.Play();
        }
    }

    internal void DisableGarageObject() {
        gameObject.SetActive(false);
    }

    internal void ChangeCarPaint(Color mColor) {
        carBodyMtl.SetColor("_Color_Temp", mColor);
		GameVariables.gvCarColor = mColor;
        // _Color_Temp gets the new colour at once; the coroutine then sweeps _ScaleCar before
        // committing the colour to _Color.
        StartCoroutine(IterateCarColor());
    }

    internal void ChangeCarTyres(float offsetValue) {
        // Shifts the main texture horizontally by the offset on all four wheel materials of the
        // static instance.
        instance.wheelFLMtl.SetTextureOffset("_MainTex", new Vector2(offsetValue, 0));
        instance.wheelFRMtl.SetTextureOffset("_MainTex", new Vector2(offsetValue, 0));
        instance.wheelRLMtl.SetTextureOffset("_MainTex", new Vector2(offsetValue, 0));
        instance.wheelRRMtl.SetTextureOffset("_MainTex", new Vector2(offsetValue, 0));
        GameVariables.gvWheelOffset = offsetValue;
    }

    IEnumerator IterateCarColor() {
        float colorSteps = 0.04f;
        float i = 0;
        // Steps of 0.04 end at 1.04 after 26 passes, each at least a frame. Then _Color takes the
        // new paint and _ScaleCar returns to 0.
        while (i < 1.01f) {
            i += colorSteps;
            carBodyMtl.SetFloat("_ScaleCar", i);
            yield return new WaitForSeconds(0.01f);
        }
        if (i >= 1.0f) {
            carBodyMtl.SetColor("_Color", GameVariables.gvCarColor);
            carBodyMtl.SetFloat("_ScaleCar", 0);
        }
    }

    internal void LoadCarProperties() {
        // Each UI component is refreshed only when its instance exists.
        if (GarageCarProperty.instance) {
            GarageCarProperty.instance.LoadCarData(currentCarIndex, Game.LoadCarData(currentCarIndex));
        }

        if (GarageScreenScript.instance) {
            GarageScreenScript.instance.RefreshCarProperties(currentCarIndex);
        }
        if (ButtonLockHandlerPaint.instance) {
            ButtonLockHandlerPaint.instance.RefreshPaintButtons(currentCarIndex);
        }
        if (ButtonLockHandlerAlloys.instance) {
            ButtonLockHandlerAlloys.instance.RefreshAlloyButtons(currentCarIndex);
        }
    }

    void OnDestroy()
    {
        instance = null;
    }
}
