/*
 * Stores game progress in PlayerPrefs and restores it on start-up. Per-mode records, the current
 * scores, character unlock flags and the selected character index each go under their own key as
 * JSON or an int. LoadData pushes the stored values back into ScoreManager, ScoreRecordManager and
 * CharacterManager, and SaveData reads them out of the same managers. A save happens whenever the
 * coin value actually changes. It also tracks whether a review request has been made for the
 * running app version.
 */
using System;
using UnityEngine;

public class SaveDataManager : BaseManager<SaveDataManager> {
    [SerializeField]
    private ScoreType[] Target;

    [SerializeField]
    private ScoreRecordType[] TargetRecord;

    [SerializeField]
    private GameModeManager.GameMode[] TargetMode;

    void Awake()
    {
        // Loading happens before the coin listener is registered, so values restored here cannot
        // trigger a save.
        LoadData();

        ScoreManager.Instance.SetUpdateListener(ScoreType.Coin, (float value, bool valueChange) => {
            if (valueChange)
            {
                SaveData();
            }
        });
    }

    /// <summary>
    /// レビュー依頼済みかどうか。
    /// 再度依頼できるようになるのはバージョンアップしてから。
    /// </summary>
    public bool IsReviewed()
    {
        // Counts as reviewed only when the stored string equals the current version, so a new
        // version makes the request available again.
        var reviewed = PlayerPrefs.GetString("review", string.Empty);
        Debug.Log("version:" + AppInfo.AppVersion + " / " + reviewed);
        if (AppInfo.AppVersion == reviewed) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// レビュー依頼完了のフラグを立てる
    /// </summary>
    public void Reviewed()
    {
        PlayerPrefs.SetString("review", AppInfo.AppVersion);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each mode in TargetMode gets its own key named after the mode. Current scores go under
    /// "score", unlock flags under "unlock" and the selection under "select". PlayerPrefs.Save then
    /// writes them to disk at once.
    /// </summary>
    public void SaveData() {
        foreach (var mode in TargetMode)
        {
            var q = getSaveTarget(mode);

            string str = ArrayToJson<ScoreRecordValue>.ToJson(q);
            PlayerPrefs.SetString(mode.ToString(), str);
            Debug.Log("save score:" + mode.ToString() + ":" + str);
        }

        var scores = getSaveTarget();
        string json = ArrayToJson<ScoreValue>.ToJson(scores);
        PlayerPrefs.SetString("score", json);
        Debug.Log("save score:" + json);

        var charInfo = getUnlockInfo();
        string charJson = ArrayToJson<UnlockInfo>.ToJson(charInfo);
        PlayerPrefs.SetString("unlock", charJson);
        Debug.Log("save unlock:" + charJson);

        int select = CharacterManager.Instance.CurrentIndex;
        PlayerPrefs.SetInt("select", select);
        Debug.Log("save select:" + select);

        PlayerPrefs.Save();
    }

    public void LoadData() {
        foreach (var mode in TargetMode)
        {
            // A missing or empty key is skipped, so the managers keep their default values for
            // anything never saved.
            string json = PlayerPrefs.GetString(mode.ToString(), string.Empty);
            Debug.Log("load score:" + json);

            if (!string.IsNullOrEmpty(json))
            {
                var scores = ArrayToJson<ScoreRecordValue>.FromJson(json);
                setSaveTarget(mode, scores);
            }
        }

        {
            string json = PlayerPrefs.GetString("score", string.Empty);
            Debug.Log("load score:" + json);

            if (!string.IsNullOrEmpty(json))
            {
                var scores = ArrayToJson<ScoreValue>.FromJson(json);
                setSaveTarget(scores);
            }
        }

        {
            string charJson = PlayerPrefs.GetString("unlock", string.Empty);
            Debug.Log("load unlock:" + charJson);

            if (!string.IsNullOrEmpty(charJson))
            {
                var unlock = ArrayToJson<UnlockInfo>.FromJson(charJson);
                setUnlockInfo(unlock);
            }
        }

        {
            int select = CharacterManager.Instance.CurrentIndex;
            // The current index serves as the fallback, so selecting it again is harmless when
            // nothing was saved.
            select = PlayerPrefs.GetInt("select", select);
            CharacterManager.Instance.SelectCharacter(select);
            Debug.Log("load select:" + select);
        }
    }

    ScoreValue[] getSaveTarget()
    {
        // Builds one entry per configured ScoreType, in Target order, from the live ScoreManager
        // values.
        var q = new ScoreValue[Target.Length];
        for (int i = 0; i < Target.Length; i++)
        {
            var s = new ScoreValue();
            s.type = Target[i];
            s.value = ScoreManager.Instance.Value(s.type);

            q[i] = s;
        }
        return q;
    }

    ScoreRecordValue[] getSaveTarget(GameModeManager.GameMode mode)
    {
        // Reads each record type in TargetRecord for the given mode, not for the current mode.
        var q = new ScoreRecordValue[TargetRecord.Length];
        for (int i = 0; i < TargetRecord.Length; i++)
        {
            var s = new ScoreRecordValue();
            s.type = TargetRecord[i];
            s.value = ScoreRecordManager.Instance.Value(mode, s.type);

            q[i] = s;
        }
        return q;
    }

    /// <summary>
    /// Entries go through UpdateValue, so restoring values runs the same update path and
    /// notifications as gameplay changes.
    /// </summary>
    void setSaveTarget(ScoreValue[] scores) {
        for (int i = 0; i < scores.Length; i++) {
            ScoreManager.Instance.UpdateValue(scores[i].type, scores[i].value);
        }
    }

    void setSaveTarget(GameModeManager.GameMode mode, ScoreRecordValue[] scores)
    {
        for (int i = 0; i < scores.Length; i++)
        {
            ScoreRecordManager.Instance.UpdateValue( mode, scores[i].type, scores[i].value);
        }
    }

    UnlockInfo[] getUnlockInfo()
    {
        var q = new UnlockInfo[CharacterManager.Instance.charList.Length];
        for (int i = 0; i < CharacterManager.Instance.charList.Length; i++)
        {
            var s = new UnlockInfo();
            s.name = CharacterManager.Instance.charList[i].Name;
            s.unlock = CharacterManager.Instance.charList[i].Unlock;            

            q[i] = s;
        }
        return q;
    }

    void setUnlockInfo(UnlockInfo[] infos)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            setUnlockInfo(infos[i]);
        }
    }

    /// <summary>
    /// Matches by character name and applies only the first match. Saved names not found in
    /// charList are ignored, and characters missing from the save keep their current flag.
    /// </summary>
    void setUnlockInfo(UnlockInfo info)
    {
        for (int i = 0; i < CharacterManager.Instance.charList.Length; i++)
        {
            if (CharacterManager.Instance.charList[i].Name == info.name)
            {
                CharacterManager.Instance.charList[i].Unlock = info.unlock;
                break;
            }
        }
    }

    /// <summary>
    /// One saved entry per character. It is keyed by name rather than index, so reordering charList
    /// does not mix up the flags.
    /// </summary>
    [Serializable]
    protected class UnlockInfo
    {
        public string name;
        public bool unlock;
    }

    [Serializable]
    protected class ScoreRecordValue
    {
        public ScoreRecordType type;
        public float value;
    }
}
