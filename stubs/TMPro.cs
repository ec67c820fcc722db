// Stand-in for TextMesh Pro (namespace TMPro): only the text of a TextMeshPro label.
namespace TMPro
{
	public class TextMeshPro : UnityEngine.Component
	{
		public string text = "";
	}
}
