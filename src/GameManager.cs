/*
 * In a built game, Awake loads the Title scene and Start loads Game, Select, Gacha and AdsAndNCMB
 * additively. It then polls until every load is done before showing the Title page and, on
 * Android, waking the ads. In the editor no loads are queued, so the empty list counts as done and
 * initialisation finishes after the wait frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameManager : BaseManager<GameManager> {

	private List<AsyncOperation> loadOperations = new List<AsyncOperation>();	//ロード用

	protected void Awake(){
		if( !Application.isEditor ){
			//titleページ読み込み
			SceneManager.LoadScene( "Title", LoadSceneMode.Additive );
		}
	}

	// Use this for initialization
	void Start () {

	    //必要なシーンを、仕上げ起動する
		if( !Application.isEditor ){
			//ゲーム画面読み込み
			loadOperations.Add ( SceneManager.LoadSceneAsync( "Game", LoadSceneMode.Additive ) );

			//選択画面読み込み
			loadOperations.Add ( SceneManager.LoadSceneAsync( "Select", LoadSceneMode.Additive ) );

			//取得画面読み込み
			loadOperations.Add ( SceneManager.LoadSceneAsync( "Gacha", LoadSceneMode.Additive ) );

			//広告・NCMB管理シーン
			loadOperations.Add ( SceneManager.LoadSceneAsync( "AdsAndNCMB", LoadSceneMode.Additive ) );

		}
		StartCoroutine( waitForInit() );
	}
	
	IEnumerator waitForInit(){
		//シーン読み込みが終わるのを待つ
		while( !isDone() ){
			yield return null;
		}
		// Waits one extra frame after every load reports done, before PageManager is used.
		yield return null;

		OnInitComplete();
	}

	bool isDone(){

		foreach( var scene in loadOperations ){
			if( !scene.isDone ){
				return false;
			}
		}
		return true;
	}

	void OnInitComplete(){
		Debug.Log("OnInitComplete");
		
		PageManager.Instance.ChangePage( Page.Title );
	
		if( Application.platform == RuntimePlatform.Android ){
			GoodAdInitial.WakeupAd();
		}
	}
}
