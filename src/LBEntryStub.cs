/*
 * Fills the rank, name and score Text fields of one leaderboard row, from numbers it formats or
 * from ready-made strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class LBEntryStub : MonoBehaviour {
	
	public Text playerRank;
	public Text playerName;
	public Text playerScore;
	
	// Use this for initialization
	void Start () {
	}
	
	//
	// Update entry
	//
	public void UpdateValue(int pRank, string pName, float pScore) {
		playerRank.text = pRank.ToString ();
		playerName.text = pName;
		// Default float formatting follows the current culture.
		playerScore.text = pScore.ToString();
	}
	
	public void UpdateString(string pRank, string pName, string pScore) {
		playerRank.text = pRank;
		playerName.text = pName;
		playerScore.text = pScore;
	}
}
