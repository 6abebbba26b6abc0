// Stand-in for the Unity engine's sprites, sprite renderers, canvas groups and audio. Sprites and
// clips are placeholders with a name; an AudioSource prints one line for each sound it plays or
// stops, as the speakers would sound it.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Engine.Print("[sound] play " + clip?.name);

        public void Stop() => Engine.Print("[sound] stop " + clip?.name);

        public void PlayOneShot(AudioClip clip) => Engine.Print("[sound] one shot " + clip?.name);
    }
}
