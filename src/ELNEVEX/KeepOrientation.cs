/*
 * Overwrites the world rotation with a fixed Euler angle every physics step, ignoring parent
 * rotation.
 */
using UnityEngine;
namespace ELNEVEX {
	public class KeepOrientation : MonoBehaviour {
		public Vector3 worldSpaceRotation = Vector3.zero;
		
		void FixedUpdate () {
			transform.eulerAngles = worldSpaceRotation;
		}
	}
}
