/*
 * Draws an arrow as three rays: the shaft from pos to pos + direction, and two 1-unit head strokes
 * from the tip. Each stroke is the direction's look rotation turned 180 ± 20 degrees about its
 * local up axis, so both point back toward the base, splayed to either side. The Gizmo pair draw
 * through Gizmos for use in gizmo callbacks; their Color overload sets Gizmos.color and leaves it
 * set. The Debug pair use Debug.DrawRay and pass the color to each ray instead.
 */
using UnityEngine; 

public static class DrawArrow {
	private const float arrowHeadLength = 1.0f;
	private const float arrowHeadAngle = 20.0f;
	
	public static void ForGizmo(Vector3 pos, Vector3 direction) {
		Gizmos.DrawRay(pos, direction);
		
		Vector3 right = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180+arrowHeadAngle, 0) * new Vector3(0, 0, 1);
		Vector3 left = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180-arrowHeadAngle, 0) * new Vector3(0, 0, 1);
		Gizmos.DrawRay(pos + direction, right * arrowHeadLength);
		Gizmos.DrawRay(pos + direction, left * arrowHeadLength);
	}
	
	public static void ForGizmo(Vector3 pos, Vector3 direction, Color color) {
		Gizmos.color = color;
		Gizmos.DrawRay(pos, direction);
		
		Vector3 right = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180+arrowHeadAngle, 0) * new Vector3(0, 0, 1);
		Vector3 left = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180-arrowHeadAngle, 0) * new Vector3(0, 0, 1);
		Gizmos.DrawRay(pos + direction, right * arrowHeadLength);
		Gizmos.DrawRay(pos + direction, left * arrowHeadLength);
	}
	
	public static void ForDebug(Vector3 pos, Vector3 direction) {
		Debug.DrawRay(pos, direction);
		
		Vector3 right = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180+arrowHeadAngle, 0) * new Vector3(0, 0, 1);
		Vector3 left = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180-arrowHeadAngle, 0) * new Vector3(0, 0, 1);
		Debug.DrawRay(pos + direction, right * arrowHeadLength);
		Debug.DrawRay(pos + direction, left * arrowHeadLength);
	}
	
	public static void ForDebug(Vector3 pos, Vector3 direction, Color color) {
		Debug.DrawRay(pos, direction, color);
		
		Vector3 right = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180+arrowHeadAngle, 0) * new Vector3(0, 0, 1);
		Vector3 left = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180-arrowHeadAngle, 0) * new Vector3(0, 0, 1);
		Debug.DrawRay(pos + direction, right * arrowHeadLength, color);
		Debug.DrawRay(pos + direction, left * arrowHeadLength, color);
	}
}
