/*
 * Two components play a sound effect through the SoundManager singleton: PlaySE plays when its
 * object is re-enabled, and SEButton plays when a button is clicked or a toggle is switched on.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySE : MonoBehaviour {
    [SerializeField]
    private SE se;

    private bool ready;

    void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so that first call only sets ready
        // and plays nothing; later re-enables play the effect.
        if (ready)
        {
            SoundManager.Instance.PlaySE(se);
        }
        else
        {
            ready = true;
        }
    }

    void Start()
    {
        ready = true;
    }
}

public class SEButton : MonoBehaviour {
    [SerializeField]
    private SE se;

    private Button button;
    private Toggle toggle;
	// Use this for initialization
	void Start () {
        button = GetComponent<Button>();
        // A Button takes priority, and the Toggle is looked up only when there is no Button; with
        // neither, the component does nothing.
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }else
        {
            toggle = GetComponent<Toggle>();
            if(toggle != null)
            {
                toggle.onValueChanged.AddListener(OnValueChanged);
            }
        }
    }
	
    void OnClick()
    {
        SoundManager.Instance.PlaySE(se);
    }

    void OnValueChanged(bool isOn)
    {
        if (isOn)
        {
            SoundManager.Instance.PlaySE(se);
        }
    }
}
