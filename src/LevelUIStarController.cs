using UnityEngine;

public class LevelUIStarController : MonoBehaviour {
    public GameObject[] filledStars;
    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }

    internal void DisableStars()
    {
		this.gameObject.SetActive(false);
    }

    /// <summary>
    /// A count above filledStars.Length throws. Stars are only switched on here, so ones left on by
    /// an earlier, higher count stay lit.
    /// </summary>
    internal void EnableStars(int count)
    {
        for (int i = 0; i < count; i++)
        {
            filledStars[i].SetActive(true);
        }
		this.gameObject.SetActive(true);
    }
}
