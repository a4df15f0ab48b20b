// Stand-in for UniPatcher's VersionInfo: Watermark uses it only as a field's type.
namespace UniPatcher {
	public class VersionInfo : UnityEngine.MonoBehaviour { }
}
