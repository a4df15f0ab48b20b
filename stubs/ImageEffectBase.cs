// Stand-in for the standard assets' ImageEffectBase: a shader, and a material made from it on first use.
namespace UnityEngine {
	public class ImageEffectBase : MonoBehaviour {
		public Shader shader;
		Material _material;

		protected Material material {
			get {
				if (_material == null) _material = new Material(shader);
				return _material;
			}
		}
	}
}
