/*
 * Shows btn1 and btn2 on each frame while any non-null object in menu is active, and hides them
 * otherwise; SetActive is called only when the state has to change.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {

	public GameObject[] menu;
	public GameObject btn1;
	public GameObject btn2;

	bool b = false;
	int i;

	// Update is called once per frame
	void Update () {
		b = false;

		foreach (GameObject menus in menu) {
			if(menus!=null)
			if(menus.activeSelf) {
				b = true;
			}
		}

		if (b) {
			if(!btn1.activeSelf)
				btn1.SetActive(true);
			if(!btn2.activeSelf)
				btn2.SetActive(true);
		}  else { 

			if(btn1.activeSelf)
				btn1.SetActive(false);
			if(btn2.activeSelf)
				btn2.SetActive(false);
		}
	}
}
