/*
 * Shows an interstitial ad each time the object is enabled and pays coins for a fully watched
 * movie ad. When a movie interstitial is prepared, one roll in MovieIntersFrequency picks the
 * movie ad, shown after the BeforeMovieInters animation, and the other rolls pick a static
 * interstitial; otherwise only Init runs. MovieInterstitialCallback grants the reward on
 * FinishedPlaying and plays CompleteMovieInters on the close that follows.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IntersAd : MonoBehaviour {

	[SerializeField] int MovieIntersFrequency = 5; //動画広告を出す頻度
	[SerializeField] int MovieIntersReward = 200; //動画再生成功で報酬

	[SerializeField] TextMeshProUGUI RewardCoinText;
	[SerializeField] UIAnime CompleteMovieInters;
	[SerializeField] UIAnime BeforeMovieInters;

	bool ready = false;
	bool FinishedPlaying = false;	//動画利用を終え、動画を許可したらtrue

	void OnEnable () {
        RewardCoinText.text = "+" + MovieIntersReward;
		if( IsReady() ){
			// The integer Random.Range excludes its max, so with a frequency of 5 rand is 0 to 4,
			// and the movie ad plays only on 0, one time in five.
			int rand = Random.Range(0, MovieIntersFrequency);
			Debug.Log("Random:"+rand);
			if(rand == 0){
				Debug.Log("Hit !");
				ShowMovieIntersAd();
			}
			else{
				ShowIntersAd();
			}
		}else{
			Init();
		}
	}

	private bool IsReady(){
		if(AdfurikunMovieInterstitialUtility.instance != null && AdfurikunMovieInterstitialUtility.instance.isPreparedMovieInterstitial())
		{
			return true;
		}
		return false;
	}

	void ShowMovieIntersAd(){
		try
		{
			if(AdfurikunMovieInterstitialUtility.instance.isPreparedMovieInterstitial()){
				// Hands this GameObject to the movie utility as its source object before playing.
				AdfurikunMovieInterstitialUtility.instance.setMovieInterstitialSrcObject(gameObject);

				BeforeMovieInters.Anime( true, ()=>{
					// Cleared just before playback, so CompleteMovieInters plays on close only
					// after a FinishedPlaying status from this play.
					FinishedPlaying = false;
					AdfurikunMovieInterstitialUtility.instance.playMovieInterstitial();
				});
			}
		}
		catch(System.Exception e)
		{
			Debug.Log("OnEnable,"+e);
		}
	}

	void ShowIntersAd(){

		try
		{
			AdfurikunUtility.instance.showIntersAd(gameObject, 0);
			Debug.Log("showIntersAd");
		}
		catch(System.Exception e)
		{
			Debug.Log("OnEnable,"+e);
		}
	}

	void Init(){
        // The ready flag lets Init hide BeforeMovieInters only once, whether it is called from
        // Start or OnEnable.
        if( !ready ){
            ready = true;
            BeforeMovieInters.InitHide();
        }
	}

	void Start(){
		Init();
	}

	void AdfurikunIntersAdClose(int index)
	{
		//Inters Ad close by X button
		Debug.Log("Inters Ad, x button close");
	}

	void AdfurikunIntersAdCustomClose(int index)
	{
		//Inters Ad close by your original close button
		Debug.Log("Inters Ad, custom button close");
	}

	void AdfurikunIntersAdNotDisplayed(int index)
	{
		//Inters Ad has not been displayed
		Debug.Log("Inters Ad, not displayed");
	}

	//---------------------
	//動画枠リワード時の処理
	//---------------------
	/**
	 * 新動画枠リワード広告の再生形態の結果が通知される
	 */
	public void MovieInterstitialCallback(ArrayList vars)
	{
		// vars[0] must hold a boxed int, or the unboxing cast throws.
		int state = (int) vars[0];

		AdfurikunMovieInterstitialUtility.ADF_MovieStatus status = (AdfurikunMovieInterstitialUtility.ADF_MovieStatus) state;
		Debug.Log("MovieInterstitialCallback::state=" + status);
		
		//リワード付与
		if(status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FinishedPlaying){
			//コインをリワード
			ScoreManager.Instance.AddValue( ScoreType.Coin, MovieIntersReward );

			//アナリティクスに動画報酬を報告する
			AnalyticsManager.Instance.MovieReward( MovieIntersReward );

			FinishedPlaying = true;

		}else if( status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.AdClose && FinishedPlaying ){
			//広告を見た動画利用だけ、通知さされる
			FinishedPlaying = false;

			CompleteMovieInters.Anime( false, ()=>{} );

		}
	}
}
