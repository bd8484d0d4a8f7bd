// Stand-in for TextMesh Pro (TMPro): the world-space text component; it keeps its text, nothing is drawn.
// Only the members the game calls.
using UnityEngine.UI;

namespace TMPro
{
	public class TextMeshPro : MaskableGraphic
	{
		public string text { get; set; } = "";
	}
}
