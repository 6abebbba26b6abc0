/*
 * Defines a stage segment whose rewards array decides, per action, whether the action is a miss
 * and which scores or time it grants. Move plays the slot's MoveAnime clip at
 * StageManager.MoveSpeed and keeps the animation handle, so later speed changes and listeners
 * reach the running animation. Segments that are not clones register themselves with StageManager
 * as the draw pool; copies made there do not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reaction animation tagged with the shot type it belongs to.
/// </summary>
[Serializable]
public class UICharAnime : UIAnime {
    public ShotType type;
}

[Serializable]
public class UICharActionAnime {
    public Character.ActionType action;
    public UICharAnime[] uICharAnime;
}

[Serializable]
public class StagePhase : BaseUIPanel<string>, IProbItem{
	public AnimationClip[] MoveAnime;
    public UICharActionAnime[] ReactionAnimes;
    [SerializeField]
    public int prob;

    [Serializable]
    public class Reward {
        [SerializeField]
        public Character.ActionType action;
        [SerializeField]
        public ScoreValue scoreValue;
    }

    [SerializeField]
    Reward[] rewards;
    
    bool visible;

    public bool clone;

    /// <summary>
    /// Only non-clones register; otherwise every spawned copy would join the draw pool.
    /// </summary>
    protected override void AddThis(){
        if (!clone){
            StageManager.Instance.Add(this);
        }
    }

    public int GetProb(){
        return prob;
    }

    protected override void Start() {
        base.Start();
        SetActive(true);
        Visible(visible);
        RectTransform rect = transform as RectTransform;
        rect.localPosition = Vector3.zero;
        rect.anchoredPosition = Vector3.zero;
    }

    /// <summary>
    /// Takes the first entry for the action, then the animation matching the character's shot type;
    /// failing that, it logs and falls back to that entry's first animation. It returns null when
    /// nothing fits.
    /// </summary>
    public UIAnime GetCharAnime(Character.ActionType actionType) {
        var shotType = CharacterManager.Instance.CurrentCharacter.GetShotType(actionType);

        foreach (var reaction in ReactionAnimes) {
            if (reaction.action != actionType) {
                continue;
            }
            for (int i = 0; i < reaction.uICharAnime.Length; i++) {
                if (reaction.uICharAnime[i].type == shotType) {
                    return reaction.uICharAnime[i];
                }
            }
            Debug.Log("Not found ActionAnime, " + actionType + "." + shotType + "@" + CharacterManager.Instance.CurrentCharacter.Name);
            if (reaction.uICharAnime.Length > 0) {
                return reaction.uICharAnime[0];
            }
        }
        return null;
    }

    /// <summary>
    /// True when any reward for this action is MissShot or MissEvade; an action with no rewards
    /// counts as a hit.
    /// </summary>
    public bool IsMiss(Character.ActionType type){
        bool miss = false;
        foreach(var reward in rewards){
            if(reward.action == type){
                switch(reward.scoreValue.type){
                    case ScoreType.MissShot:
                    case ScoreType.MissEvade:
                        miss = true;
                    break;
                }
            }
        }
        return miss;
    }

    /// <summary>
    /// Time rewards go to the timer instead of the score; with {Score,10} and {Time,2}, the score
    /// gains 10 and the timer 2.
    /// </summary>
    protected void GetReward(Character.ActionType type){
        foreach(var reward in rewards){
            if(reward.action == type){
                switch(reward.scoreValue.type){
                    case ScoreType.Time:
                       GameTimer.Instance.AddTime(reward.scoreValue.value);
                       continue;
                }
                ScoreManager.Instance.AddValue(reward.scoreValue.type,reward.scoreValue.value);
            }
        }
    }

    public IEnumerator ActionAnimation(Character.ActionType action){
        var anime = GetCharAnime(action);
        if (anime != null) {
            yield return anime.Anime(false, anime.speed, () => {
            });
        }
    }

    public void Action(Character.ActionType action){
        
        GetReward(action);
    } 


    SimpleAnimetion sanime;

    /// <summary>
    /// Restores opacity so hidden segments appear; each call replaces the stored handle.
    /// </summary>
    public IEnumerator Move(int index){
        canvasGroup.alpha = 1;
        
        sanime = SimpleAnimetion.Create(this,MoveAnime[index],StageManager.Instance.MoveSpeed,() => {
            
        });
        yield return sanime.StartAnime();
    }

    /// <summary>
    /// Does nothing before the first Move.
    /// </summary>
    public void SetMoveSpeed(float speed){
        if(sanime != null){
            sanime.ChangeSpeed(speed);
        }
    }

    public void AddCompleteListener(Action action) {
        if (sanime != null) {
            sanime.AddCompleteListerner(action);
        }
    }
    public void AddUpdateListener(Action<float> action) {
        if (sanime != null) {
            sanime.AddUpdateListerner(action);
        }
    }

    public void Visible(bool visible){
        this.visible = visible;
        if(visible){
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
        }else{
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;
        }
    }
}
