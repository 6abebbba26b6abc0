/*
 * Panel contract: active state, fades, name matching, and interactability.
 */
using System.Collections;

public interface IUIPanel  {
    bool IsActive();
    void SetActive(bool active);
    IEnumerator FadeOut();
    IEnumerator FadeIn();
    bool IsName(string name);
    void SetInteractable(bool interactable);
}
