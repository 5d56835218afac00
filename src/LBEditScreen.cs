/*
 * Passes the typed name and email to VelrinorBoard on login; cancel just hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LBEditScreen : MonoBehaviour 
{
	public InputField nameInput;
	public InputField emailInput;
	void Start () 
	{
		
	}
	
	public void ButtonLogin()
	{
		VelrinorBoard.instance.updateNameEmailId (nameInput.text, emailInput.text);
	}
	public void ButtonCancel()
	{
		gameObject.SetActive (false);
	}
}
