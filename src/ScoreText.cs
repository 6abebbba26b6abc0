/*
 * Shows one score counter on either a TextMeshProUGUI or a UI Text, with TextMeshPro taking
 * priority, and refreshes it through a ScoreManager listener. Time is shown as the time left
 * against the mode's limit.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreText : FormattedText<Text>
{
    [SerializeField]
    protected ScoreType type;

    protected TextMeshProUGUI textMeshPro;

    protected override void Start()
    {
        base.Start();

        textMeshPro = GetComponent<TextMeshProUGUI>();
        if (textMeshPro != null)
        {
            // base.Start ran before textMeshPro was found, so the default format is read again
            // from the TextMeshPro text.
            defaultString = getText();
        }

        ScoreManager.Instance.SetUpdateListener(type, (float value, bool changeValue) => {
            if (type == ScoreType.Time)
            {
                // For example, a limit of 60 with 15 elapsed shows 45, and an infinite limit shows
                // the infinity sign instead.
                var limit = GameModeManager.Instance.GetTimeLimit();
                if (limit == float.PositiveInfinity)
                {
                    SetText("∞");
                }
                else
                {
                    SetText(limit - value);
                }
            }
            else
            {
                SetText(value);
            }
        });

        // Triggers the listener once so the text shows the current value straight away.
        ScoreManager.Instance.UpdateValue(type);
    }

    protected override string getText()
    {
        if (textMeshPro != null)
        {
            return textMeshPro.text;
        }
        else if (text != null)
        {
            return text.text;
        }
        return string.Empty;
    }

    protected override void setText(string text)
    {
        if (textMeshPro != null)
        {
            textMeshPro.text = text;
        }
        else if (this.text != null)
        {
            this.text.text = text;
        }
        else
        {

        }
    }
}
