/*
 * A quit confirmation panel: one button exits the application and the back button hides the panel
 * again.
 */
using UnityEngine;

public class GameQuitScreen : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
        
    }
	
    public void BtnQuitGame()
    {
        Application.Quit();
    }

    public void OnBackbuttonPressed()
    {
        gameObject.SetActive(false);
    }
}
