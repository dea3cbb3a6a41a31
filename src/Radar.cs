/*
 * Draws a minimap that turns with the player's yaw. Each gr entry is the blip for the animal at
 * the same index in PlayerController's animals array. Every frame all blips are first made
 * transparent. Then each animal with a BotController that lies within about 70 units (squared
 * distance under 4950) is tinted red if aggressive and yellow otherwise. Each such blip is also
 * placed at the animal's horizontal offset from the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour {

	const float MAXR = 150.0f;

	public GameObject[] gr;
	Transform pltr;
	PlayerController plc;
	Color calpha;
	float x;
	float y;
	float a;

	void Awake () {
		calpha = new Color(1.0f,1.0f,1.0f,0.0f);
		pltr = GameObject.Find ("Player").transform;
		// Finds the player and the manager by object name once, so both must exist when Awake
		// runs.
		plc = GameObject.Find ("GameManager").GetComponent<PlayerController>();
	}

	void Update () {
		a = pltr.transform.rotation.eulerAngles.y;
		transform.rotation = Quaternion.Euler (0,0,a);
		// Clearing first keeps blips hidden for animals that are null, lack a BotController or are
		// out of range.
		for (int i=0; i<gr.Length; i++) {
			gr[i].GetComponent<Image>().color = calpha;
		}
		for (int i=0; i<plc.animals.Length; i++) {
			if (plc.animals [i] != null && plc.animals[i].GetComponent<BotController>()!=null) {
				
				// Animals whose index is past the end of gr get no blip.
				if (i < plc.animals.Length && i < gr.Length) {
					Vector3 d = plc.animals [i].transform.position - pltr.position;
					
					if (d.sqrMagnitude < 4950.0f){
						if (plc.animals[i].GetComponent<BotController>() != null) {
							if (plc.animals[i].GetComponent<BotController>().agressive){
								gr[i].GetComponent<Image>().color = Color.red;
							} else{
								gr[i].GetComponent<Image>().color = Color.yellow;
							}
							
						} else {
							gr[i].GetComponent<Image>().color = Color.green;
						}
					} else{
						gr[i].GetComponent<Image>().color = calpha;
					}
					a = pltr.rotation.eulerAngles.y;
					// World x and z offsets become local x and y one to one, with no scaling.
					gr[i].transform.localPosition = new Vector3 (d.x , d.z, 0);
				}
			}
		}
	}
}
