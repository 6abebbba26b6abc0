/*
 * Shows one field of the current rank on a UI Text and refreshes it whenever RankManager reports a
 * rank change. It also sends score changes on to RankManager. For the message field, it plays the
 * text through a FadeInText component when one is present, and replays it each time the object is
 * re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankText : FormattedText<Text>
{
    protected enum RankItem
    {
        Name,
        FromScore,
        ToScore,
        Message,
    }

    [SerializeField]
    RankItem rankItem;

    string message;

    protected override void Start()
    {
        base.Start();

        // Sends every score change on to RankManager so the rank is recomputed even when this text
        // is the only listener.
        ScoreManager.Instance.SetUpdateListener(ScoreType.Score, (float value, bool changeValue) => RankManager.Instance.UpdateScore(value));
        RankManager.Instance.SetUpdateListener((RankInfo rank) => UpdateRank(rank));

        // Replays the current rank, which may already have been set before this component
        // subscribed.
        RankManager.Instance.UpdateScore();
    }

    protected void UpdateRank(RankInfo rank) {
        // FromScore and ToScore have no case, so for those items the text is left unchanged.
        switch(rankItem) {
            case RankItem.Name:
                SetText(rank.name);
                break;
            case RankItem.Message:
                SetText(rank.message);
                // Keeps the formatted message so OnEnable can replay the fade after the object is
                // shown again.
                message = text.text;

                // アニメーション
                var fadeInText = GetComponent<FadeInText>();
                if (fadeInText != null && fadeInText.gameObject.activeInHierarchy)
                {
                    fadeInText.showText(message, () => { });
                }
                break;
        }
    }

    void OnEnable()
    {
        var fadeInText = GetComponent<FadeInText>();
        // The message is empty until the first rank update, so nothing fades in before then.
        if (fadeInText != null && !string.IsNullOrEmpty(message))
        {
            fadeInText.showText(message, () => { });
        }
    }

    protected override string getText()
    {
        if (text != null)
        {
            return text.text;
        }
        return string.Empty;
    }

    protected override void setText(string text)
    {
        if (this.text != null)
        {
            this.text.text = text;
        }
        else
        {

        }
    }
}
