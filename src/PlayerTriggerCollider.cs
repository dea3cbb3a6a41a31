/*
 * Keeps colobj and coltag as the object the player is holding or touching. A material held in
 * PlayerController takes priority each frame; otherwise trigger contacts choose the target.
 * Touching food sets freezet to 2.2 seconds, and the timer counts down each frame. While that
 * countdown is still running, a food target more than 11 units away is dropped.
 */
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour {

	public string coltag;
	public GameObject colobj;
	public float freezet;
	public float d;

	void Update () {
			// Relies on Unity's object-to-bool test, so a destroyed material counts as not held.
			if(PlayerController.Instance.takenMaterial){
				colobj = PlayerController.Instance.takenMaterial;
				coltag = PlayerController.Instance.takenMaterial.tag;
				
			}else{
				freezet-=Time.deltaTime;
				// Once clamped to zero, the next frame's decrement makes it negative again, so the
				// distance check stops running until food resets the timer.
				if (freezet < 0.0f ) {
					freezet = 0.0f;
				} else if (freezet>= 0.0f && coltag == "food" && colobj != null) {
					
					d = Vector3.Distance (colobj.transform.position, this.transform.position);
					if (d>11.0f){
						freezet = 0.0f;
						colobj = null;
						coltag = "null";
					}
					
				}
			}
	}
	
	void OnTriggerStay (Collider col) {
		// Any overlapping object that is not on layer 12 and not tagged ally or neutral becomes
		// the target, and it is re-applied on every stay callback.
		if (col.gameObject!=null && col.gameObject.layer!=12 && !col.CompareTag ("ally") && !col.CompareTag ("neutral")) {
			
			colobj = col.gameObject;
			coltag = col.gameObject.tag;
			if (coltag == "food") {
				
				freezet = 2.2f;
			} 
		}
		
	}

	void OnTriggerExit (Collider col) {

		// Only these tags and layer 30 clear the target on exit; leaving any other object keeps it
		// as colobj.
		if (col.CompareTag ("food") || col.CompareTag ("Animal") || col.CompareTag ("water") || col.CompareTag ("home") || col.gameObject.layer==30) {

			colobj = null;
			
			coltag = null;
		}
	}
}
