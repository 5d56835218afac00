/*
 * Pages a menu across three blocks, 0 to 2, by shifting every registered house 65 units and
 * showing or hiding the arrow buttons at each end. The static instance is set in Awake and cleared
 * on destroy.
 */
using UnityEngine;

public enum GameScreens{
	Menu,
	Garage,
	StageSelect,
	Setting,
	Store

}
public class UIStuffHandler : MonoBehaviour {
	public static UIStuffHandler instance;
	public int currentBlock;
	public UnityEngine.UI.Button rightBtn, leftBtn;
	public MoveAreaHouse[] moveAreaHouse;
	// Use this for initialization
	void Awake(){
		instance = this;
	}
	void OnDestroy(){
		instance = null;
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void RightBtn(){
		// Example: from block 1, a press moves to block 2, shifts houses by -65 and hides the
		// right arrow.
		if (currentBlock < 2) {
			currentBlock ++;
			leftBtn.gameObject.SetActive(true);
			MoveHouse(-65);
			if(currentBlock == 2){
				rightBtn.gameObject.SetActive(false);
			}
		}
	}
	public void LeftBtn(){
		// At block 0 the press does nothing, so houses never pass the first block.
		if (currentBlock >0) {
			currentBlock --;
			rightBtn.gameObject.SetActive(true);
			MoveHouse(65);
			if(currentBlock == 0){
				leftBtn.gameObject.SetActive(false);
			}
		}
	}
	void MoveHouse(float mValue){
		for (int i =0; i< moveAreaHouse.Length; i++) {
			moveAreaHouse[i].SetOffset(mValue);
		}
	}
	/// <summary>
	/// Shows or hides the houses without changing currentBlock.
	/// </summary>
	internal void EnableAllHouses(bool isEnabled)
	{
		for (int i =0; i< moveAreaHouse.Length; i++) {
			moveAreaHouse[i].gameObject.SetActive(isEnabled);
		}
	}
}
