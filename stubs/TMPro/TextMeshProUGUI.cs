// Stand-in for TextMesh Pro's UI text component: a MonoBehaviour holding its text; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = string.Empty;
    }
}
