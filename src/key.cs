using UnityEngine;

public class key : MonoBehaviour {

	public GameObject model;

	private float sinecounter = 0;
	public float bounceMag = 1.0f;
	public float frequency = 5;
	public float spinSpeed = 90;
	private Vector3 basePos;
	public float lifeTimer = 15;
	// Use this for initialization
	void Start () {
		basePos = model.transform.position;
		sinecounter = Random.Range(0f, 180f);
		model.transform.Rotate( new Vector3(0, Random.Range(0,359), 0));
	}
	
	// Update is called once per frame
	void Update () {
		// The key removes itself once lifeTimer runs out, 15 seconds by default.
		lifeTimer -= Time.deltaTime;
		if(lifeTimer < 0){
			Destroy(gameObject);
		}


		// The sine takes radians, so with frequency 5 one bob lasts about 1.26 seconds; it wraps
		// at a full period, 2 pi.
		sinecounter += frequency * Time.deltaTime;
		if(sinecounter > 2 * Mathf.PI){
			sinecounter -= 2 * Mathf.PI;
		}

		Vector3 newPos = basePos + new Vector3(0, Mathf.Sin (sinecounter)*bounceMag, 0);
		model.transform.position = newPos;
		model.transform.Rotate( new Vector3(0, spinSpeed*Time.deltaTime, 0));
	}

	void OnTriggerEnter(Collider other){
		if( other.gameObject == GameManager.GetManager().ActivePlayer){
			Player p = other.gameObject.GetComponent<Player>();
			p.KeyCollected();
			Destroy(gameObject);
			
		}
	}


}
