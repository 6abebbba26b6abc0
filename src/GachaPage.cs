/*
 * Runs one paid draw. Without enough coins it plays NoCoin and stops. Otherwise it picks a
 * character weighted by ProbsUtil, marks it unlocked, charges GachaCost, reports the draw, and
 * shows the result card after the GachaPlay animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaPage : MonoBehaviour {

	[SerializeField] float GachaCost = 20f;

	[SerializeField] UIAnime NoCoin;
	[SerializeField] UIAnime GachaNormal;
	[SerializeField] UIAnime GachaPlay;
	[SerializeField] UIAnime GetCardEffect;
	[SerializeField] UIAnime GetNewCardEffect;

	[SerializeField] Image ResultCard;

	[SerializeField] AnimationClip clone;

	public void PlayGacha(){
		if( ScoreManager.Instance.Value(ScoreType.Coin) < GachaCost ){
			//コイン足りない
			NoCoin.Anime( false, ()=>{} );
			return;
		}

		int total = ProbsUtil.GetTotalProbs( CharacterManager.Instance.charList );
		Character chara = ProbsUtil.PlayGacha( total, CharacterManager.Instance.charList );

		//初回ガチャか
		bool Unlock = chara.Unlock;
		chara.Unlock = true;

		// Adding the negated cost deducts it: 25 coins minus a cost of 20 leaves 5.
		ScoreManager.Instance.AddValue( ScoreType.Coin, -GachaCost );

		//アナリティクスにガチャを報告する
		AnalyticsManager.Instance.PlayGacha( -GachaCost, !Unlock, chara.Name );

		GachaPlay.Anime( false, ()=>{
			ShowResult( chara, Unlock );
		} );
	}

    protected void ShowResult( Character chara, bool Unlock ){
    	PopupManager.Instance.ShowPopup( Popup.GachaResult, true );

    	ResultCard.sprite = chara.CardOn;

    	// Unlock holds the value from before the draw, so true means the character was already
    	// unlocked and GetCardEffect plays; a newly unlocked character plays GetNewCardEffect.
    	if( Unlock ){
    		//初回
			GetCardEffect.Anime( false, ()=>{} );
    	}
    	else{
    		GetNewCardEffect.Anime( false, ()=>{} );
		}
	}

}
