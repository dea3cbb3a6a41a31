/*
 * Each frame shows the put button while the player holds a material, and the take button
 * otherwise.
 */
using UnityEngine;

public class BtnAp : MonoBehaviour {

	public GameObject take;
	public GameObject put;

	void Update () {
		if(PlayerController.Instance.takenMaterial!=null){
			put.SetActive(true);
			take.SetActive(false);
		} else {
			put.SetActive(false);
			take.SetActive(true);
		}
	}
}
