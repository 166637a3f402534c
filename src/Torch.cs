/*
 * Flickers a child light: every few frames it picks a random intensity and nudges the light around
 * its starting position.
 */
using UnityEngine;

public class Torch : MonoBehaviour {

	private Light flame;
	private float maxIntensity;
	private float minIntensity;
	private Vector3 basePos;
	private int ticks;
	private int nextChange;

	// Use this for initialization
	void Start () {
		flame = GetComponentInChildren <Light>();
		maxIntensity = 1.5f;
		minIntensity = .5f;
		nextChange = (int)Random.Range(4f, 7f);

		basePos = flame.transform.position;

	}
	
	// Update is called once per frame
	void Update () {
		ticks++;
		// The cast gives 4 to 6, so a change comes every 5 to 7 frames; height rises by
		// intensity/100, at most 0.015.
		if(ticks > nextChange){
			flame.intensity = Random.Range(minIntensity, maxIntensity);
			Vector3 newpos = flame.transform.position;
			newpos.y = basePos.y + flame.intensity/100;
			newpos.x = basePos.x + Random.Range(-.01f, .01f);
			newpos.z = basePos.z + Random.Range(-.01f, .01f);
			flame.transform.position = newpos;


			ticks = 0;
			nextChange = (int)Random.Range(4f, 7f);
		}
	}
}
