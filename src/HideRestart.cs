/*
 * Hides its own GameObject in Training mode and shows it in any other mode, once at start.
 */
using UnityEngine;

public class HideRestart : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        if (GameManager.Instance.playerInfo.GameMode == GameMode.Training)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
	}
	
}
