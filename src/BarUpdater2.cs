/*
 * Shows a value as a row of cell sprites. SetActiveAll or SetInactive first resets the cells to
 * offImage or disImage, and SetAmount then paints the leading cells with onImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarUpdater2 : MonoBehaviour {
	
	public Image[] cells;
	public Sprite onImage;
	public Sprite offImage;
	public Sprite disImage;

	public void SetActiveAll(){
		for(int i=0;i<cells.Length;i++){
			cells[i].sprite = offImage;
		}
	}
	
	public void SetInactive(int disableFrom){
		for(int i=0;i<disableFrom;i++){
			cells[i].sprite = offImage;
		}
		for(int i=disableFrom;i<cells.Length;i++){
			cells[i].sprite = disImage;
		}
	}
	
	public void ClearAll(){
		
	}
	
	/// <summary>
	/// Only writes onImage, so cells beyond a smaller new amount keep their old sprite until one of
	/// the reset calls runs; an amount above cells.Length throws.
	/// </summary>
	public void SetAmount(int _amount){
		for(int i=0;i<_amount;i++){
			cells[i].sprite = onImage;
		}
	}
}
