/*
 * Runs the title screen: the character and card images follow character selection, a banner ad
 * shows outside the editor, and review prompts open the store page for the platform.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitlePage : MonoBehaviour {
    [SerializeField]
    Image CharaImage;
    [SerializeField]
    Image CardImage;

    [SerializeField]
    private string ReviewPage;
    [SerializeField]
    private string ReviewPageAndroid;

    [SerializeField]
    private string RecommendPage;

    bool isShowReviewMessage;

    void Start() {
        CharacterManager.Instance.events.AddListener((chara) => {
            CharaImage.sprite = chara.MainImage;
            CardImage.sprite = chara.CardOn;
        });
        Debug.Log("default select " + CharacterManager.Instance.CurrentIndex);
        CharacterManager.Instance.SelectCharacter(CharacterManager.Instance.CurrentIndex);

        if (!Application.isEditor) {
            AdfurikunUtility.instance.showBannerAd(0);
        }
    }

    public void PleaseReview(bool show) {
        // Shows the popup once per instance, only when not yet reviewed and the score is nonzero.
        if (show && !isShowReviewMessage && !SaveDataManager.Instance.IsReviewed() && ScoreManager.Instance.Value(ScoreType.Score) != 0) {
            isShowReviewMessage = true;
            PopupManager.Instance.ShowPopup(Popup.Review, show);
        }
    }

    public void OpenReviewPage() {
        // Android gets its own link and every other platform uses ReviewPage; the review is marked
        // as done as soon as the page opens.
        if (Application.platform == RuntimePlatform.Android) {
            Application.OpenURL(ReviewPageAndroid);
        } else {
            Application.OpenURL(ReviewPage);
        }
        SaveDataManager.Instance.Reviewed();
    }

    public void OpenReccomendPage() {
        Application.OpenURL(RecommendPage);
        AnalyticsManager.Instance.PushButton("recommend");
    }
}
