/*
 * Each physics step, copies comPos's local position into the rigidbody's center of mass.
 */
using UnityEngine;

namespace BelreRix{
	public class COMSetter : MonoBehaviour {
		public Transform comPos;
		
		void FixedUpdate () {
			rigidbody.centerOfMass = comPos.localPosition;
		}
		
	}
}
