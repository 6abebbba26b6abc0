using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds every character and the selected one; the first is selected until another is chosen.
/// </summary>
public class CharacterManager : BaseManager<CharacterManager> {
    public Character[] charList;

    public UnityEvent<Character> events = new UnityEvent<Character>();

    public int CurrentIndex { get; private set; }

    public Character CurrentCharacter {
        get {
            return charList[CurrentIndex];
        }
    }

    public void SelectCharacter(int index) {
        CurrentIndex = index;
        events.Invoke(CurrentCharacter);
    }

    public void SelectCharacter(Character chara) {
        int index = System.Array.IndexOf(charList, chara);
        if (index >= 0) {
            SelectCharacter(index);
        }
    }

    public bool IsSelect(Character chara) {
        return CurrentCharacter == chara;
    }
}
