// Stand-in for UnityEngine's TextMesh (the Unity engine is not available here): the 3D text's string;
// nothing is rendered.
namespace UnityEngine {
	public class TextMesh : Component {
		public string text;
	}
}
