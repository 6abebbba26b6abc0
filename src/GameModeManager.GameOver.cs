/*
 * Ends a round when the current mode's conditions are met. Start subscribes to every ScoreManager
 * change. While a round runs, each change is checked only against the current mode's condition
 * sets that watch the changed type. The first match sets isGameOver, calls GameTimer.OnTimeup,
 * then the single SetGameOverListener callback. isGameOver starts true, so nothing is checked
 * until ResetGameOver.
 */
using UnityEngine;

public partial class GameModeManager : BaseManager<GameModeManager> {

	bool isGameOver = true;

	private System.Action onGameOver;

	// Use this for initialization
	void Start () {
		ScoreManager.Instance.SetUpdateListener( (ScoreType type, float value, bool valueChange)=>{
			if( !isGameOver && IsGameOver( type, value ) ){
				isGameOver = true;
				Debug.Log("game over");
				GameTimer.Instance.OnTimeup();

				OnGameOver();
			}
		}
		);
	}

	public void SetGameOverListener( System.Action action ){
		onGameOver = action;
	}

	public void ResetGameOver(){
		isGameOver = false;
	}

	public bool IsGameOver(){
		return isGameOver;
	}

	protected bool IsGameOver( ScoreType type, float value ){

		foreach( var gameover in GameOverCondistions ){
			if( IsTarget( gameover, type ) && IsGameOver( gameover, type, value ) ){
				return true;
			}
		}
		return false;
	}

	protected bool IsTarget( GameOverCondition gameover, ScoreType type ){
		if( gameover.mode != mode ){
			//指定が違う
			return false;
		}
		foreach( var condition in gameover.conditions ){
			if( condition.scoreValue.type == type ){
				return true;
			}
		}
		return false;
	}

	protected bool IsGameOver( GameOverCondition gameover, ScoreType type, float value ){
		foreach( var condition in gameover.conditions ){

			//ScoreTypeが違うなら、値の入れ替えをする
			ScoreType currentType = type;
			float currentValue = value;
			// Other conditions in the same set read their current value from ScoreManager.
			if( condition.scoreValue.type != type ){
				currentType = condition.scoreValue.type;
				currentValue = ScoreManager.Instance.Value( currentType );
			}

			bool match = false;
			// IsMore matches at or above the threshold, so S30Mode's Time 30 matches once the
			// value reaches 30. Otherwise a condition matches only strictly below its threshold.
			if( condition.IsMore ){
				//条件を満たした、残り無しルート、ありルート
				if( condition.scoreValue.value <= currentValue ){
					Debug.Log( "match:"+ condition.scoreValue.value+ "<="+ currentValue );
					match = true;
				}
			}
			else{
				if( condition.scoreValue.value > currentValue ){
					Debug.Log( "match:"+ condition.scoreValue.value+ ">"+ currentValue );
					match = true;
				}
			}

			// And returns false at the first miss, and Or returns true at the first match.
			// Reaching the end means And had no miss and Or had no match.
			if( gameover.And ){
				if( !match ){
				//条件を満たさないなら・・
					return false;
				}
			}
			else{
				if( match ){
				//一つでも満たしたなら・・
					return true;
				}
			}
		}

		//Andで１つでも矛盾しなかったら、（だめなら言い換えればすぐに出るから無視）
		//Orで１つでも満たさなくても
		if( gameover.And ){
			return true;
		}

		return false;
	}

	//制限時間を取得する
	public float GetTimeLimit(){
		// S60Mode's And set with one Time condition gives 60. Endless watches only Miss, and an
		// And set with several conditions is skipped, so either falls through to infinity.
		foreach( var gameover in GameOverCondistions ){
			if( gameover.mode == mode ){

				if( gameover.And ){
					//皆フレに制限時間指定を見てみる
					if( gameover.conditions.Length == 1 ){
						//指定が制限時間のタイマータイプである
						if( gameover.conditions[0].scoreValue.type == ScoreType.Time ){
							return gameover.conditions[0].scoreValue.value;
						}
					}
				}
				else{
					//１つだけでもあって、その値が制限時間のための場合は返す
					foreach( var condition in gameover.conditions ){
						if( condition.scoreValue.type == ScoreType.Time ){
							return condition.scoreValue.value;
						}
					}
				}
			}
		}
		return float.PositiveInfinity;
	}

	protected void OnGameOver(){
		if( onGameOver != null ){
			onGameOver();
		}
	}
}
