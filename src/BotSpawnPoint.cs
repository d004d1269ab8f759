/*
 * Every Timer seconds this spawn point rolls a chance and, if the object named "Player" is between
 * MinInstanceDistance and MaxInstanceDistance away, creates a random prefab here. The new object
 * is parented to this point and added both to this point's bots list and to the static Bots list,
 * which caps the spawns at MaxBotsInSpawnPoint. Before spawning, destroyed entries are dropped from
 * both lists. No spawn happens while a live bot of this point stands within 8 units, so spawns do
 * not stack. Each new bot gets a fall-attack button from FallAttackController.
 */
using UnityEngine;

using System.Collections.Generic;

public class BotSpawnPoint : MonoBehaviour
{

	private Transform pltr, wtrtr;
	public string PlayerObjectName = "FPSController";
	public string WaterObjectName = "WaterProDaytime";
	public float MaxInstanceDistance = 180;
	public float MinInstanceDistance = 70;
	public int MaxBotsInSpawnPoint = 7;
	public GameObject[] Prefabs;
	public List<GameObject> bots;
	public float Timer = 1f;
	public int RandomInstancePercent = 50;

	public static List<GameObject> allBots = new List<GameObject> ();
	static private List<GameObject> _bots;

	public static List<GameObject> Bots{
		get{
			if (_bots == null)
			    {
					_bots = new List<GameObject> ();
				}
				return _bots;

			}
	}

	void Start(){
		// Removing the renderer and mesh hides the editor marker at runtime while the transform
		// keeps working as a spawn position.
		Destroy (GetComponent<MeshRenderer>());
		Destroy (GetComponent<MeshFilter>());
		pltr = GameObject.Find ("Player").transform;
		bots = new List<GameObject> ();
		// The static list outlives scene reloads, so it is emptied when a spawn point starts.
		if (Bots.Count > 0) {
		
			Bots.Clear();
		
		}

	}

	private float d, md;
	private float t;

	void Update(){
		t += Time.deltaTime;
		if (t > Timer) {
			t = 0f;
			CreateBot ();
		}
	}

	private void CreateBot(){
		// The integer overload excludes the upper bound, so rnd is 1..99; at 50 percent, 50 of
		// those 99 values pass.
		rnd = Random.Range (1,100);
		if (rnd <= RandomInstancePercent) {

			d = Vector3.Distance (pltr.position, transform.position);
			if (d > MinInstanceDistance && d < MaxInstanceDistance) {
				if (Bots.Count < MaxBotsInSpawnPoint) {
					md = 99999;
					for(int i = 0; i < bots.Count; i++){
						if(bots[i] != null){
							d = Vector3.Distance(bots[i].transform.position, transform.position);
							// md ends as the distance to the nearest live bot of this point; a bot
							// sitting exactly on the point (≤0.001) is ignored.
							if(d > 0.001f && d < md){
								md = d;
							}
						}else{							
							Bots.Remove(bots[i]);
							bots.RemoveAt(i);
                                // Stepping back keeps the element that slid into index i from
                                // being skipped.
                                i--;
						}
					
					}
					if(md > 8){
					if(Prefabs.Length > 0){
                            Object pf = Prefabs[Random.Range(0,Prefabs.Length)];
							Vector3 extra = Vector3.zero;
							if(pf.name == "Raven")
								extra = Vector3.up * 10f;
							
							g = Instantiate (pf, transform.position+extra, Quaternion.Euler(new Vector3(0f, Random.Range(0,359), 0f))) as GameObject;
						g.name = pf.name;

						{
							FallAttackController.Instance.CreateFallAttackButton(g.GetComponent<NewBotController>());

						}

						g.transform.SetParent(transform);
						bots.Add(g);
						
						Bots.Add(g);
					}
				}					
			}
		}
		}
			
	}

	private int rnd;
	private GameObject g;
	
	
}
