using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup frame or panel with one text label.
/// </summary>
public class GarageFrameProperty : MonoBehaviour
{
	public Text textValue;

	public void ActivateObject()
	{
		gameObject.SetActive(true);
	}

	public void DeactivateObject()
	{
		gameObject.SetActive(false);
	}

	public void SetTextValue(string mText)
	{
		textValue.text = mText;
	}
}
