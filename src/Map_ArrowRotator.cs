using UnityEngine;

public class Map_ArrowRotator : MonoBehaviour {

    Transform playerTransform;

	// Use this for initialization
	void Start () 
    {
        // Needs an object named "Player" in the scene when Start runs.
        playerTransform = GameObject.Find("Player").transform;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Turns the map arrow to the player's heading plus 180 degrees, only around the Y axis.
        transform.eulerAngles = new Vector3(0, playerTransform.eulerAngles.y + 180, 0);
	}
}
