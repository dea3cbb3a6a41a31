/*
 * Works as a horizontal fill bar: SetAmount sets the image width to initSize.x times the amount
 * and keeps height initSize.y.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarUpdater : MonoBehaviour {

	public Vector2 initSize;
	public Image self;

	void Awake () {
	}

	public void SetAmount(float _amount){
		self.rectTransform.sizeDelta = new Vector2 (initSize.x*_amount, initSize.y);
	}
}
