/*
 * On each physics step, the x and y of one or two rigidbody targets are smoothed toward their real
 * positions. The camera is then placed at their midpoint plus offsetY, distance units back along
 * -Z, and turned to look at the smoothed midpoint. Pressing F5 reloads the scene.
 */
using UnityEngine;

public class SideCamera : MonoBehaviour {
    public Rigidbody target1;
    public Rigidbody target2;
    public float distance = 8.0f;
    public float offsetY = 1.0f;
    private Vector3 smoothTarget1Pos = Vector3.zero;
    private Vector3 smoothTarget2Pos = Vector3.zero;

    void FixedUpdate() {

        if( Input.GetKey(KeyCode.F5) ) Application.LoadLevel(Application.loadedLevelName);

        // A zero vector counts as not yet set, so the first step snaps to the target instead of
        // sweeping in from the origin; a target sitting exactly at the origin is snapped again on
        // each step.
        if( smoothTarget1Pos == Vector3.zero ) smoothTarget1Pos = target1.position;
        smoothTarget1Pos.x = Mathf.Lerp(smoothTarget1Pos.x,target1.position.x,0.1f);
        smoothTarget1Pos.y = Mathf.Lerp(smoothTarget1Pos.y,target1.position.y,0.05f); 
        if( target2 != null ) {
            if( smoothTarget2Pos == Vector3.zero ) smoothTarget2Pos = target2.position;
            smoothTarget2Pos.x = Mathf.Lerp(smoothTarget2Pos.x,target2.position.x,0.1f);
            smoothTarget2Pos.y = Mathf.Lerp(smoothTarget2Pos.y,target2.position.y + 1.0f,0.05f); 
        }
        // Compute new camera position
        Vector3 np = transform.position;
        if( target2 == null ) {
            np.x = smoothTarget1Pos.x;
            np.y = smoothTarget1Pos.y + offsetY;
        } else {
            np.x = (smoothTarget1Pos.x + smoothTarget2Pos.x) / 2.0f;
            np.y = offsetY + ((smoothTarget1Pos.y + smoothTarget2Pos.y) / 2.0f);
        }
        np.z = -distance;
        transform.position = np;
        // and look at
        if( target2 == null ) {
            transform.LookAt(smoothTarget1Pos);
        } else {
            transform.LookAt((smoothTarget1Pos + smoothTarget2Pos)/2);
        }
    }

}
