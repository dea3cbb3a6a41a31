/*
 * Acts as an invisible spawn point that, on each CreateBot call, picks a bot type at random by
 * ChanceWeight from those allowed for its zone and instantiates its prefab from Resources. Start
 * finds shared scene objects by name, hides the marker mesh, flags points below y -100 as fish,
 * and marks each bot type available if it is allowed for the village or the forest, depending on
 * where the point lies. Animals spawn only while there are fewer than max of them and none is
 * close; food or water spawns only when no existing food or water item is close.
 */
using UnityEngine;
using System;

//Bot spawn
public class SpawnBot : MonoBehaviour
{
	private PlayerController plc;
	private Transform pl;
	private float d;
	private float md;
	private float t;
	private float timer;
	private int max;
	private GameObject g;
	private int rnd;
	private float dhi;
	private float dlow;
	private Transform trBots;
	[Header ("Management")]
	//pre-set
	public bool isFish = false;
	public bool isBird = false;
	private GameObject[] Foods;
	//auto-set
	public bool isInsideVillage;
	private SpawnBotInit spawnBotInit;
	private bool[] AvailableBots;
	private int AllChances;
	private Terrain terrain;
	private TerrainData terrainData;
	public LayerMask lm;

	private BotToSpawn botToSpawn;

	private void Start ()
	{
		plc = GameObject.Find ("GameManager").GetComponent<PlayerController> ();
		// The animal cap is half the length of Radar's gr array.
		max = (FindObjectOfType (typeof(Radar)) as Radar).gr.Length / 2;
		timer = 1f;
		dhi = 14400f;
		dlow = 900f;
		trBots = GameObject.Find ("_Bots").transform;
		pl = GameObject.Find ("Player").transform;
		// The marker mesh is only for placing the point in the editor; removing it leaves nothing
		// visible in play.
		Destroy (GetComponent<MeshRenderer> ());
		Destroy (GetComponent<MeshFilter> ());

		if (gameObject.transform.position.y < -100f) {
			isFish = true;
		}

		spawnBotInit = FindObjectOfType (typeof(SpawnBotInit)) as SpawnBotInit;
		AvailableBots = new bool[spawnBotInit.botsToSpawn.Length];
		// Compares squared distances, so VillageRadiusSqr must already be the squared radius.
		if ((transform.position - spawnBotInit.VillageCenter.transform.position).sqrMagnitude < spawnBotInit.VillageRadiusSqr) {
			isInsideVillage = true;
		}
		SetBotAvailability ();
	}

	/// <summary>
	/// Must run only once: AllChances is added to, never reset.
	/// </summary>
	private void SetBotAvailability ()
	{
		for (int i = 0; i < AvailableBots.Length; i++) {
			AvailableBots [i] = false;
			if (isInsideVillage) {
				if (spawnBotInit.botsToSpawn [i].Village) {
					AvailableBots [i] = true;
				}
			} else {
				if (spawnBotInit.botsToSpawn [i].Forest) {
					AvailableBots [i] = true;
				}
			}

			if (AvailableBots [i]) {
				AllChances += spawnBotInit.botsToSpawn [i].ChanceWeight;
			}
		}
	}

	public void CreateBot ()
	{
		//generate random bot 
		int rnd = UnityEngine.Random.Range (0, AllChances);
		int t = 0;

		// Weighted pick: with available weights 3, 5, 2 (total 10) and rnd 6, slot 0 leaves 3 and
		// slot 1 leaves -2, so bot 1 is chosen.
		while (rnd >= 0) {
			if (AvailableBots [t]) {
				rnd -= spawnBotInit.botsToSpawn [t].ChanceWeight;
			}
			if (rnd < 0) {
				botToSpawn = spawnBotInit.botsToSpawn [t];
			}
			t++;
		}

		if (!botToSpawn.isFoodOrWater) {
			plc.animals = GameObject.FindGameObjectsWithTag ("Animal");
			// The count includes inactive animals, but only active ones are checked for distance
			// below.
			if (plc.animals.Length >= 0 && plc.animals.Length < max) {
				md = 9999999f;
				for (int j = 0; j < plc.animals.Length; j++) {
					if (plc.animals [j].activeSelf) {
						d = (plc.animals [j].transform.position - gameObject.transform.position).sqrMagnitude;
						// Skips any animal standing on the spawn point itself.
						if (d > 0.001f) {
							if (d < md) {
								md = d;
							}
						}
					}
				}

				// Spawns only if the nearest active animal is more than about 9.5 units away
				// (squared distance 90).
				if (md > 90) {
					//ну если нет падай
					g = Instantiate (Resources.Load (botToSpawn.NameInResources) as GameObject, gameObject.transform.position + new Vector3 (0, 0.1f, 0), Quaternion.Euler (0, UnityEngine.Random.Range (0, 359), 0));
					g.transform.SetParent (trBots);
					g.name = botToSpawn.NameInResources;
				}
			}
		} else {//если даём еду/воду
			Foods = GameObject.FindGameObjectsWithTag ("food");
			//get closest of the food
			md = 9999999f;
			for (int j = 0; j < Foods.Length; j++) {
				// Distance is measured on the horizontal XZ plane only, ignoring height.
				d = new Vector2 (Foods [j].transform.position.x - gameObject.transform.position.x, Foods [j].transform.position.z - gameObject.transform.position.z).sqrMagnitude;
				if (d < md) {
					md = d;
				}
			}
			Foods = GameObject.FindGameObjectsWithTag ("water");
			for (int j = 0; j < Foods.Length; j++) {
				d = new Vector2 (Foods [j].transform.position.x - gameObject.transform.position.x, Foods [j].transform.position.z - gameObject.transform.position.z).sqrMagnitude;
				if (d < md) {
					md = d;
				}
			}
			// Spawns only if no food or water is within about 2.2 units horizontally (squared
			// distance 5).
			if (md > 5f) {
				//ну если нет падай
				Vector3 zpos = gameObject.transform.position;
				// Three rays are cast down from 100 units above, at integer offsets of -5 to 4;
				// each ray that hits the lm layers places one item, so one call can create up to
				// three.
				for (int z = 0; z < 3; z++) {
					Vector3 rayOrigin = zpos + new Vector3 (UnityEngine.Random.Range (-5, 5), 100f, UnityEngine.Random.Range (-5, 5));
					RaycastHit hit;
					if (Physics.Raycast (rayOrigin, Vector3.down, out hit, Mathf.Infinity, lm)) {
						g = Instantiate (Resources.Load (botToSpawn.NameInResources) as GameObject, hit.point + new Vector3 (0, 0.1f, 0), Quaternion.Euler (0, UnityEngine.Random.Range (0, 359), 0));
						g.transform.SetParent (trBots);
						g.name = botToSpawn.NameInResources;
					}	
				}
			}
		}
	}
}
