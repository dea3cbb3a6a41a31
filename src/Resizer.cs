/*
 * Stretches the x positions of the btn objects by the screen aspect divided by the w:h design
 * aspect, e.g. 16:9 against 4:3 scales x by about 1.33. The positions are captured once in Awake,
 * so repeated resizes do not compound. Pressing U applies the resize again.
 */
using UnityEngine;

public class Resizer : MonoBehaviour {

	public GameObject[] btn;
	public float w = 4;
	public float h = 3;
	Vector3[] vbtn;

	float k = 1f;
	float cw;
	float ch;
	float ck;

	public void ResizeGUI() {

		k = w / h;

		cw = Screen.width;
		ch = Screen.height;
		ck = cw / ch;

		for(int i = 0; i < btn.Length; i++) {
			btn[i].transform.position = new Vector3(vbtn[i].x*ck/k, vbtn[i].y, vbtn[i].z);
		}
	}

	public void Awake() {

		vbtn = new Vector3[btn.Length];
		for(int i = 0; i < btn.Length; i++) {
			vbtn[i] = btn[i].transform.position;
		}

		ResizeGUI ();
	}

	public void Update() {
	
		if (Input.GetKeyDown (KeyCode.U)) {
			ResizeGUI();
		}
	}

}
