// Stand-in for the Adfurikun ad SDK's banner and interstitial component (an ad service that
// can't be had here): the instance is the one in the scene, made on first use when there is
// none. Each ad prints one line; an interstitial then reports its close to the object that asked.
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
    static AdfurikunUtility current;

    public static AdfurikunUtility instance
    {
        get
        {
            if (current == null) current = FindObjectOfType<AdfurikunUtility>();
            if (current == null) current = new GameObject("AdfurikunUtility").AddComponent<AdfurikunUtility>();
            return current;
        }
    }

    public void showBannerAd(int index) => Engine.Print("[ad] banner " + index + " shown");

    public void hideBannerAd(int index) => Engine.Print("[ad] banner " + index + " hidden");

    public void showIntersAd(GameObject src, int index)
    {
        Engine.Print("[ad] interstitial " + index + " shown");
        src.SendMessage("AdfurikunIntersAdClose", index);
    }
}
