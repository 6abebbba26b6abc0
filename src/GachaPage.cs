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
		if( BaseManager<ScoreManager>.Instance.Value(ScoreType.Coin) < GachaCost ){
			//コイン足りない
			NoCoin.Anime( false, ()=>{} );
			return;
		}

		int total = ProbsUtil.GetTotalProbs<Character>( BaseManager<CharacterManager>.Instance.charList );
		Character chara = ProbsUtil.PlayGacha<Character>( total, BaseManager<CharacterManager>.Instance.charList );

		//初回ガチャか
		bool Unlock = chara.Unlock;
		chara.Unlock = true;

		BaseManager<ScoreManager>.Instance.AddValue( ScoreType.Coin, -GachaCost );

		//アナリティクスにガチャを報告する
		BaseManager<AnalyticsManager>.Instance.PlayGacha( -GachaCost, !Unlock, chara.Name );

		GachaPlay.Anime( false, ()=>{
			ShowResult( chara, Unlock );
		} );
	}

    protected void ShowResult( Character chara, bool Unlock ){
    	BaseManager<PopupManager>.Instance.ShowPopup<Popup>( Popup.GachaResult, true );

    	ResultCard.sprite = chara.CardOn;

    	if( Unlock ){
    		//初回
			GetCardEffect.Anime( false, ()=>{} );
    	}
    	else{
    		GetNewCardEffect.Anime( false, ()=>{} );
		}
	}

}
