/*
 * Declares the game modes and the serialized per-mode game-over rules. Each rule holds a mode, an
 * And flag and a list of score conditions, each with an IsMore flag and a ScoreValue.
 */
using UnityEngine;

public partial class GameModeManager : BaseManager<GameModeManager> {

	public enum GameMode{
		S30Mode,			//3o秒間に的を割りまくれ
		S60Mode,			//60秒間に的を割りまくれ
		S15Mode,			//15秒間に的を割りまくれ
		EndlessMode,		//無尽蔵的に的を割りまくれ
		
		Mode5,

	}

	[SerializeField] GameOverCondition[] GameOverCondistions;

	public GameMode mode;

	[System.Serializable]
	protected class ScoreCondition{

		public bool IsMore;

		public ScoreValue scoreValue;

	}

	[System.Serializable]
	protected class GameOverCondition{
	    public GameMode mode;

	    public bool And;

	    public ScoreCondition[] conditions;
	}
}
