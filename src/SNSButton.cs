using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;

public class SNSButton : MonoBehaviour {

    Button button;

    [SerializeField]
    string url = "https://itunes.apple.com/jp/app/id0000000000?mt=8";
	[SerializeField]
	string android_url = "https://play.google.com/store/apps/details?id=com.example.sampleapp";

	readonly int wait = 150;
    [SerializeField]
    string text;
    [SerializeField]
    string hashtag;
    [SerializeField]
    bool takeCapture = false;

    string path;
	// Use this for initialization
	void Start () {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);

        path = Path.Combine("ss","ss.png");
	}

    public void OnClick()
    {
#if UNITY_ANDROID
        string url = android_url;
#endif
        if (takeCapture)
        {
            StartCoroutine(TakeCapture(path, () => {
                //post処理
                string filepath = Path.Combine(Application.persistentDataPath, path);
                Debug.Log("capture path:" + filepath);
                SocialConnector.SocialConnector.Share(text + Environment.NewLine,
                           url + Environment.NewLine + hashtag,
                            filepath);
            }));
        }
        else
        {
            SocialConnector.SocialConnector.Share(text, url, null);
        }
    }

    IEnumerator TakeCapture(string path, Action complete)
    {   
        var fullpath = Path.Combine(Application.persistentDataPath, path);
        var dir = Path.GetDirectoryName(fullpath);

        //ディレクトリ自動生成
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        //既存ファイルを消す
        if (File.Exists(fullpath))
        {
            File.Delete(fullpath);
        }
        //キャプチャ取得
        Application.CaptureScreenshot(path);
        yield return null; //CacheはLateUpdateの終わり頃に保存する

        for (int i = 0; i < wait; i++)
        {
            if (File.Exists(fullpath)) break;
            yield return null;
        }

        complete();
    }

    private void OnDisable()
    {
        var fullpath = Path.Combine(Application.persistentDataPath, path);
        if (File.Exists(fullpath))
        {
            File.Delete(fullpath);
        }
    }
}
