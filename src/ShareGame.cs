/*
 * Shares a fixed subject and store link through an Android send intent started from Unity's
 * current activity, and opens the same link for rating.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareGame : MonoBehaviour
{
    string subject = "Dodgy Bot";
    string body = "https://play.google.com/store/apps/details?id=com.ixtetia.dodgybot";

    public void shareText()
    {
        AndroidJavaClass ajc = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject ajo = new AndroidJavaObject("android.content.Intent");
        // Each Intent setter returns the intent itself, so the typed Call's result is discarded;
        // the action and extra keys come from the Intent class's static fields.
        ajo.Call<AndroidJavaObject>("setAction", ajc.GetStatic<string>("ACTION_SEND"));
        ajo.Call<AndroidJavaObject>("setType", "text/plain");
        ajo.Call<AndroidJavaObject>("putExtra", ajc.GetStatic<string>("EXTRA_SUBJECT"), subject);
        ajo.Call<AndroidJavaObject>("putExtra", ajc.GetStatic<string>("EXTRA_TEXT"), body);
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", ajo);

    }


    //Rate
    public void Rate()
    {
        Application.OpenURL(body);
    }
}
