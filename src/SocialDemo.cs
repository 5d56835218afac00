/*
 * Creates on demand one persistent object that sets up the Reign social manager, and shares a
 * screenshot with a promotional message.
 */
using UnityEngine;
using Reign;

public class SocialDemo : MonoBehaviour
{
    public static SocialDemo singleton = null;

    public static SocialDemo Create()
    {
        // Only the first call builds the object and initializes SocialManager, and later calls
        // return the same singleton.
        if (singleton == null)
        {
            GameObject socialDemoGO = new GameObject();
            singleton = socialDemoGO.AddComponent<SocialDemo>();
            singleton.name = "SocialDemo";
            SocialManager.Init(new SocialDesc());
            DontDestroyOnLoad(singleton);
        }

        return singleton;
    }

    void Start()
    {

    }


    public static void shareClicked()
    {
        // The capture finishes asynchronously, and the callback passes the bytes to Share as a PNG
        // image.
        ReignServices.CaptureScreenShot(captureScreenShotCallback);
    }


    public static void captureScreenShotCallback(byte[] data)
    {
        string link = "https://play.google.com/store/apps/details?id=com.example.hotfoot2";
        SocialManager.Share(data, "ReignSocialImage", " Playing this awesome car game, HotFoot - City Racer. Try it: " + link, "HootFoot", "Awesome Game", SocialShareDataTypes.Image_PNG);
    }


    void backClicked()
    {
        Application.LoadLevel("MainDemo");
    }
	
}
