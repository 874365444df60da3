/*
 * Animates a statue that reacts as the player approaches. Within 45 units it randomly starts its
 * blue or red ghost particles and plays a signal sound at a pitch for that colour. Once its z
 * falls below the player's z plus 2, it slides sideways: left for blue, right for red.
 */
using UnityEngine;
using System.Collections;

public class StatueScript : MonoBehaviour {

	private Global globals;

	private AudioSource audio1;
	private AudioClip signalClip;

	private GameObject player;

	private GameObject RedGhost;
	private ParticleSystem RedGhostSystem;
	
	private GameObject BlueGhost;
	private ParticleSystem BlueGhostSystem;

	private bool startedColor;
	private bool startedAction;

	private int direction;
	private float startPosX;


	// Use this for initialization
	void Start () {
		globals = GameObject.Find("Global").GetComponent<Global>();

		audio1 = gameObject.AddComponent<AudioSource>();
		
		signalClip = (AudioClip) Instantiate(Resources.Load("Signal", typeof(AudioClip)));
		
		audio1.clip = signalClip;
		audio1.volume = 0.3f * globals.GetSoundVolume();

		player = GameObject.Find("Player");

		RedGhost = (GameObject) Instantiate(Resources.Load("RedGhost", typeof(GameObject)));
		// Each ghost sits at the statue's x and z but at y 0, is parented so it moves with the
		// statue, and stays stopped until StartColor picks it.
		RedGhost.transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		RedGhost.transform.parent = transform;
		RedGhostSystem = RedGhost.GetComponent<ParticleSystem>();
		RedGhostSystem.Stop();

		BlueGhost = (GameObject) Instantiate(Resources.Load("BlueGhost", typeof(GameObject)));
		BlueGhost.transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		BlueGhost.transform.parent = transform;
		BlueGhostSystem = BlueGhost.GetComponent<ParticleSystem>();
		BlueGhostSystem.Stop();
	

		startedColor = false;
		startedAction = false;

		direction = 0;

		startPosX = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {

		// The started flags let each coroutine run only once per statue, even though the
		// conditions stay true on later frames.
		if(Vector3.Distance(transform.position, player.transform.position) <= 45f && startedColor == false){
			startedColor = true;
			StartCoroutine(StartColor());
		}

		if(transform.position.z < player.transform.position.z + 2f && startedAction == false){
			startedAction = true;
			StartCoroutine(StartAction());
		}
	
	}

	IEnumerator StartColor(){
		// With the renderer disabled, no colour is chosen, direction stays 0 and the later slide
		// goes left.
		if(transform.renderer.enabled == true){
			int random = UnityEngine.Random.Range(0,2);

			if(random == 0){
				BlueGhostSystem.Play();
				audio1.pitch = 0.6f;
				audio1.Play();
			} else {
				RedGhostSystem.Play();
				audio1.pitch = 0.4f;
				audio1.Play();
			}

			// 0 means blue with a leftward slide, 1 means red with a rightward one.
			direction = random;
		}
		yield return true;
	}

	IEnumerator StartAction(){
		if(direction == 0){
			float i = 0f;

			// Offsets step through 0, 0.45 … 2.25, one per frame, so the statue ends 2.25 units
			// from startPosX after six frames.
			while(i < 2.5f){
				transform.position = new Vector3(startPosX - i, transform.position.y, transform.position.z);
				yield return true;
				i += 0.45f;
			}
		} else {
			float i = 0f;
			
			while(i < 2.5f){
				transform.position = new Vector3(startPosX + i, transform.position.y, transform.position.z);
				yield return true;
				i += 0.45f;
			}
		}
		yield return true;
	}



}
