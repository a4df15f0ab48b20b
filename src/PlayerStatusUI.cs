/*
 * Draws one fighter's avatar and a health bar beside it, mirrored about the screen center by
 * leftSide, using the PlayerStatus on the same object that OnEnable caches.
 */
using UnityEngine;

public class PlayerStatusUI : MonoBehaviour {
    public GUISkin skin;
    private PlayerStatus ps;
    public bool leftSide = true;

	// Use this for initialization
	void OnEnable() {
        ps = GetComponent<PlayerStatus>();
	}
	
	// Update is called once per frame
	void Update() {
	}

    void OnGUI() {
        GUI.skin = skin;
        Rect r1 = new Rect(0,0,350,50.0f);
        if( leftSide ) {
            // The 350-wide panel sits 50 pixels from the screen center, on the left or the right.
            r1.x = Screen.width / 2.0f - 50 - r1.width;
        } else {
            r1.x = Screen.width / 2.0f + 50;
        }
        Rect r3;
        Rect r2;
        if( leftSide ) {
            r2 = new Rect(r1.x, r1.y, 50, 50);
            r3 = new Rect(r2.x + r2.width, r1.y + 5, 295, 20.0f);
        } else {
            r2 = new Rect(r1.x + r1.width - 50, r1.y, 50, 50);
            r3 = new Rect(r2.x, r1.y + 5, 295, 20.0f);
            r3.x -= r3.width;
       }
        if( ps.avatar != null ) GUI.DrawTexture(r2, ps.avatar);
        GUI.Label(r3, string.Empty, "box");
        // On both sides the filled bar stays against the avatar and empties toward it; HP 50 of
        // maxHP 100 gives a width of 147.5.
        float hpRatio = ps.HP / ps.maxHP;
        r3.width *= hpRatio;
        if( !leftSide ) {
            r3.x = r2.x - r3.width;
        }
        GUI.Label(r3, string.Empty, "hpBar");
    }

}
