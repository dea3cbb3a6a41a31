/*
 * Shows a tutorial element for a fixed time. t runs at twice real time. After 3 real seconds the
 * element rises 230 units per second. After 5 seconds it hides, destroying its parent if
 * iMustKillMyParent is set. It then returns to the position recorded when it was enabled.
 */
using UnityEngine;

public class TutorSc : MonoBehaviour {

	private float t;

	public bool iMustKillMyParent;

	void OnEnable(){
		t = 0.0f;
		initPose = this.transform.localPosition;
	}

	private Vector3 initPose;
	
	void Update () {
		t+=Time.deltaTime*2.0f;
		if(t>6.0f){
			this.transform.localPosition+=new Vector3 (0.0f, 230.0f*Time.deltaTime, 0.0f);
		}
		if (t > 10.0f) {
			if(iMustKillMyParent){
				Destroy(this.transform.parent.gameObject);
			}
			this.gameObject.SetActive(false);

			// Runs after SetActive(false) in the same frame, so the next OnEnable starts from the
			// original position with t reset to zero.
			this.transform.localPosition = initPose;
		}
	}
}
