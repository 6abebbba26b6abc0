// Stand-in for the Adfurikun ad SDK's movie interstitial component (an ad service that can't be
// had here): the instance is the one in the scene, made on first use when there is none; an ad is
// prepared from its Start on. Playing prints one line, then reports to the source object that the
// movie finished playing and that the ad closed.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieInterstitialUtility : MonoBehaviour
{
    public enum ADF_MovieStatus
    {
        FinishedPlaying,
        AdClose,
    }

    static AdfurikunMovieInterstitialUtility current;

    bool prepared;
    GameObject src;

    public static AdfurikunMovieInterstitialUtility instance
    {
        get
        {
            if (current == null) current = FindObjectOfType<AdfurikunMovieInterstitialUtility>();
            if (current == null) current = new GameObject("AdfurikunMovieInterstitialUtility").AddComponent<AdfurikunMovieInterstitialUtility>();
            return current;
        }
    }

    void Start()
    {
        prepared = true;
    }

    public bool isPreparedMovieInterstitial() => prepared;

    public void setMovieInterstitialSrcObject(GameObject src)
    {
        this.src = src;
    }

    public void playMovieInterstitial()
    {
        Engine.Print("[ad] movie interstitial played");
        src.SendMessage("MovieInterstitialCallback", new ArrayList { (int)ADF_MovieStatus.FinishedPlaying });
        src.SendMessage("MovieInterstitialCallback", new ArrayList { (int)ADF_MovieStatus.AdClose });
    }
}
