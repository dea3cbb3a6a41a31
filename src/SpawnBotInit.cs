/*
 * Drives spawning around the player. At Start it gathers every child SpawnBot and caches its
 * position. Each frame it checks step of these spawners in round-robin order. A spawner is told to
 * CreateBot when it lies in a ring between 30 and 120 units from the player. BotToSpawn describes
 * one entry by resource name, relative weight, a food flag, and whether it may appear in the
 * village or the forest.
 */
using UnityEngine;

public class SpawnBotInit : MonoBehaviour {


	public float dist;
	public int step;
	
	public SpawnBot[] spawns;

	Vector3[] vspawns;
	GameObject[] gospawns;
	Transform playertr;

	float d;

	float timer;
	float t;

	int x;
	int n;

	int rnd;

	/// <summary>
	/// Weights are relative, for example BotBear at 1 against BotWolf at 6. Entries built with two
	/// or three arguments are forest-only, while BotBoar sets Village true and Forest false.
	/// </summary>
	public BotToSpawn[] botsToSpawn = {
		new BotToSpawn ("BotBear",1),
		new BotToSpawn ("BotWolf",6),
		new BotToSpawn  ("BotFox",10),
		new BotToSpawn  ("BotStag",16),
		new BotToSpawn("BotBoar",18,false,true,false),
		new BotToSpawn  ("BotRabbit",28),
		new BotToSpawn  ("BotRat",36),

		new BotToSpawn  ("Acorn",60,true),
		new BotToSpawn ("Flowers1",44,true),
		new BotToSpawn ("Mushroom",48,true),
		new BotToSpawn("Acorn_colection",1,false),
		
	};

	
	/// <summary>
	/// These are squared distances: 14400 is 120 units and 900 is 30 units.
	/// </summary>
	int dhi = 14400;
	int dlow = 900;
	
	
	public Transform VillageCenter;
	public float VillageRadiusSqr;

	/// <summary>
	/// VillageCenter needs a SphereCollider. Its radius is read as the collider's own value,
	/// unscaled by the transform.
	/// </summary>
	void Awake(){
		// Stores the collider radius squared; the collider is then disabled so it never triggers.
		float villageRadius = VillageCenter.gameObject.GetComponent<SphereCollider>().radius;
		VillageRadiusSqr = villageRadius * villageRadius;
		VillageCenter.GetComponent<SphereCollider>().enabled = false;
	}
	
	void Start () {
		playertr = GameObject.Find ("Player").transform;
		spawns = this.GetComponentsInChildren<SpawnBot> ();
		n = spawns.Length-1;
		vspawns = new Vector3[spawns.Length];
		// Positions are cached once, so a spawner that moves after Start is still checked at its
		// starting point.
		for (int i=0; i<spawns.Length; i++) {
			vspawns[i] = spawns[i].transform.position;
		}
		gospawns = new GameObject[spawns.Length];
		for (int i=0; i<spawns.Length; i++) {
			gospawns[i] = spawns[i].gameObject;
		}
	}

	void Update () {
		
		// x persists between frames. With 20 spawners and step 5, all are checked every 4 frames.
		// The first check is at index 1 because x is incremented before use, and step 0 checks
		// nothing.
		for (int i=0; i<step; i++) {
			x++;
			if (x>=spawns.Length) {
				x = 0;
			}
			d = ((vspawns [x]-playertr.position).sqrMagnitude);

			// Both bounds are exclusive, so a spawner exactly 30 or 120 units away is skipped.
			if (d<dhi && d>dlow){
				spawns[x].CreateBot();
			}

			
		}
	}
	

}

[System.Serializable]  
public class BotToSpawn{
	public string NameInResources;
	public bool isFoodOrWater;
	public bool Village;
	public bool Forest;
	public int ChanceWeight;
	
	public BotToSpawn(string nameInResources,int chanceweight){
		NameInResources = nameInResources;
		ChanceWeight = chanceweight;
		isFoodOrWater = false;
		Village = false;
		Forest = true;
	}
	public BotToSpawn(string nameInResources,int chanceweight, bool isfood){
		NameInResources = nameInResources;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		Village = false;
		Forest = true;
	}
	/// <summary>
	/// Forest is always the opposite of Village here, so the entry belongs to exactly one area.
	/// </summary>
	public BotToSpawn(string nameInResources,int chanceweight, bool isfood, bool isVillageOnly){
		NameInResources = nameInResources;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		Village = isVillageOnly;
		Forest = !isVillageOnly;
	}
	/// <summary>
	/// Sets both flags independently, so an entry can belong to both areas or neither.
	/// </summary>
	public BotToSpawn(string nameInResources,int chanceweight, bool isfood, bool isVillage, bool inForest){
		NameInResources = nameInResources;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		Village = isVillage;
		Forest = inForest;
	}
}
