// Stand-in for the TextMesh Pro package's text component (not the real package): it keeps its text and colour.
using UnityEngine;

namespace TMPro
{
    /// <summary>A 3D text; the host's text "screen" shows the active ones.</summary>
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
