/*
 * Builds the character selection list from CharacterManager by cloning a template button for each
 * character. Locked characters are hidden. InitList rebuilds the list from scratch on start-up.
 * UpdateList later refreshes visibility and marks the selected character without rebuilding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectPage : MonoBehaviour {
    [SerializeField]
    GameObject CharacterListRoot;
    [SerializeField]
    GameObject Template;

    List<GameObject> listElement = new List<GameObject>();

    void Start () {
        InitList();
    }

    public void Init(bool enable)
    {
        if (enable)
        {
            UpdateList();
        }
    }

    protected void InitList()
    {
        foreach (var o in listElement)
        {
            // Detaching first removes the element from the layout right away, since Destroy only
            // takes effect at the end of the frame.
            o.transform.SetParent(null);
            o.SetActive(false);

            Destroy(o);
        }
        listElement.Clear();

        var count = CharacterManager.Instance.charList.Length;
        for (int i=0; i< count; i++)
        {
            var chara = CharacterManager.Instance.charList[i];

            var go = Instantiate(Template);
            listElement.Add(go);

            go.transform.SetParent(CharacterListRoot.transform);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            var c = go.GetComponent<SelectCharacterButton>();

            // This is cleared before SetCharacter attaches the change listener, so it cannot reach
            // CharacterManager.
            c.IsOn = false;
            c.SetCharacter(chara);

            var isSelect = CharacterManager.Instance.IsSelect(chara);
            if (isSelect)
            {
                // This runs after the listener is attached, so switching to on also calls
                // CharacterManager.SelectCharacter for this character.
                c.IsOn = true;
            }

            // The button is set up fully before it is hidden, so a locked character can appear
            // later through UpdateList without being rebuilt.
            go.SetActive(chara.Unlock);
        }
    }

    protected void UpdateList()
    {
        foreach (var o in listElement)
        {
            var c = o.GetComponent<SelectCharacterButton>();

            // Picks up characters unlocked since the list was built.
            c.gameObject.SetActive(c.chara.Unlock);

            var isSelect = CharacterManager.Instance.IsSelect(c.chara);
            if (isSelect)
            {
                // Selects silently and gives the button UI focus, without telling CharacterManager
                // again.
                c.Select();
            }
        }
    }
}
