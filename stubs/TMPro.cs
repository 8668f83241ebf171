// Stand-in for TextMeshPro: only the text and colour that the game's scripts set.
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Here text only stores the string; TextMeshPro's text property also rebuilds the drawn mesh.
    /// </summary>
    public class TMP_Text : Behaviour { public string text = ""; public Color color = Color.white; }
}
