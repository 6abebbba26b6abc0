/*
 * A character card in the selection list that swaps its on and off images and reports selection
 * changes to CharacterManager. The toggle can be set without firing its change event, which lets
 * code show the selection without selecting the character again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterButton : MonoBehaviour {
    [SerializeField]
    public Character chara;

    [SerializeField]
    Image ImageOn;
    [SerializeField]
    Image ImageOff;

    Toggle toggle;

    public bool IsOn
    {
        get
        {
            return GetToggle().isOn;
        }
        set
        {
            GetToggle().isOn = value;
        }
    }

    void Start () {
        
    }

    /// <summary>
    /// Looks up the toggle lazily, so IsOn works even before Start or SetCharacter has run.
    /// </summary>
    Toggle GetToggle()
    {
        if (toggle == null)
        {
            toggle = GetComponent<Toggle>();
        }
        return toggle;
    }

    public void SetCharacter(Character chara)
    {
        this.chara = chara;

        ImageOn.sprite = chara.CardOn;
        ImageOff.sprite = chara.CardOff;

        // Each call adds one more listener, so calling SetCharacter twice makes every change fire
        // twice.
        GetToggle().onValueChanged.AddListener( OnValueChanged );
    }

    public void OnValueChanged(bool isOn)
    {
        if (isOn)
        {
            Debug.Log("Select:" + chara.Name);
            CharacterManager.Instance.SelectCharacter(chara);
        }
        else
        {
            Debug.Log("Not Select:" + chara.Name);
        }
    }

    /// <summary>
    /// Uses the cached toggle field, so the toggle must already have been looked up through IsOn or
    /// SetCharacter.
    /// </summary>
    public void Select()
    {
        SetSilentSelect(true);
        toggle.Select();
    }

    public void SetSilentSelect(bool select)
    {
        toggle.interactable = false;
        // Changes the state without raising onValueChanged, so CharacterManager is not told again.
        toggle.SetIsOnWithoutNotify(select);
        toggle.interactable = true;
    }
    
}
