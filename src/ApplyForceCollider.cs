/*
 * Pushes the colliding rigidbody by a fixed force, but only when the collider hit has a parent
 * carrying a Balancer.
 */
using UnityEngine;

public class ApplyForceCollider : MonoBehaviour {

    bool touched = false;
    public Vector3 force = new Vector3(0, 50000, 0);

    void OnCollisionEnter(Collision coll)
    {
        Transform parent = coll.collider.transform.parent;
        if (parent == null || parent.GetComponent<Balancer>() == null)
            return;

        touched = true;
        // Runs once when contact starts, not on every frame of contact.
        coll.rigidbody.AddForce(force);
    }
}
