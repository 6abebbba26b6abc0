/*
 * Holds one character's data: name, unlock flag, images, the weight returned by GetProb, and a
 * clip and shot type per action. Both lookups go through getAction, a linear search that returns
 * the first action of the requested type. When there is none, the clip is null and the shot type
 * is Type1.
 */
using System;
using UnityEngine;

/// <summary>
/// A playable character: its images, the clip and shot type of each action, and its gacha weight.
/// </summary>
[Serializable]
public class Character : IProbItem {
    public enum ActionType {
        Shot,
        Evade,
    }

    [Serializable]
    public class CharacterAction {
        public ActionType action;
        public AnimationClip clip;
        public ShotType shotType;
    }

    public string Name;
    public bool Unlock;
    [SerializeField]
    int prob;

    public Sprite MainImage;
    public Sprite CardOn;
    public Sprite CardOff;

    [SerializeField]
    CharacterAction[] actions;

    public int GetProb() {
        return prob;
    }

    public AnimationClip GetActionAnimeClip(ActionType type) {
        var action = getAction(type);
        return action != null ? action.clip : null;
    }

    public ShotType GetShotType(ActionType type) {
        var action = getAction(type);
        return action != null ? action.shotType : ShotType.Type1;
    }

    CharacterAction getAction(ActionType type) {
        foreach (var action in actions) {
            if (action.action == type) {
                return action;
            }
        }
        return null;
    }
}
