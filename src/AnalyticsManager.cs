/*
 * Sends four kinds of custom events through Unity Analytics, each with a small parameter
 * dictionary. GameOver reads the current mode and Score from the GameModeManager and ScoreManager
 * singletons, so it reports what they hold at the moment of the call.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Reports the game's events to analytics as custom events.
/// </summary>
public class AnalyticsManager : BaseManager<AnalyticsManager> {
    public void PlayGacha(float coin, bool newCharacter, string characterName) {
        Analytics.CustomEvent("PlayGacha", new Dictionary<string, object> {
            { "coin", coin },
            { "new", newCharacter },
            { "character", characterName },
        });
    }

    public void MovieReward(int coin) {
        Analytics.CustomEvent("MovieReward", new Dictionary<string, object> {
            { "coin", coin },
        });
    }

    public void GameOver() {
        Analytics.CustomEvent("GameOver", new Dictionary<string, object> {
            { "mode", GameModeManager.Instance.mode.ToString() },
            { "score", ScoreManager.Instance.Value(ScoreType.Score) },
        });
    }

    public void PushButton(string button) {
        Analytics.CustomEvent("PushButton", new Dictionary<string, object> {
            { "button", button },
        });
    }
}
