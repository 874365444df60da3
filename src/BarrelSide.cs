/*
 * Rolls a barrel sideways toward x = 0 as the player approaches. At 65 units it shows a warning: a
 * red ghost effect with a lower-pitched signal on the negative-x side, or a blue one with a higher
 * pitch otherwise. At 35 units the rigidbody, kinematic since Start so the barrel waits in place,
 * is released and given a random impulse of 5 to 10 toward the centre, with dust and a rolling
 * sound. Player invincibility freezes it again, and the effects stop once it is 50 units behind
 * the player or the player dies.
 */
using UnityEngine;
using System.Collections;

public class BarrelSide : MonoBehaviour {

	private Global globals;
	private AudioSource audio1;
	private AudioClip rollingClip;
	private AudioSource audio2;
	private AudioClip signalClip;
	
	GameObject dust;
	ParticleSystem dustSystem;
	Quaternion dustRotation;
	
	GameObject RedGhost;
	ParticleSystem RedGhostSystem;
	GameObject BlueGhost;
	ParticleSystem BlueGhostSystem;

	GameObject player;
	Player playerScript;
	
	bool started;
	bool standStill;
	bool startedColor;
	
	void Start ()
	{
		globals = GameObject.Find("Global").GetComponent<Global>();
		audio1 = transform.gameObject.AddComponent<AudioSource>();
		audio.loop = true;
		rollingClip = (AudioClip)Instantiate(Resources.Load("Barrel_Roll",typeof(AudioClip)));
		audio1.clip = rollingClip;
		audio1.volume = 0.2f*globals.GetSoundVolume();
		audio2 = transform.gameObject.AddComponent<AudioSource>();
		signalClip = (AudioClip)Instantiate(Resources.Load("Signal",typeof(AudioClip)));
		audio2.clip = signalClip;
		audio2.volume = 0.3f*globals.GetSoundVolume();
	
		dust = (GameObject)Instantiate(Resources.Load("Dust",typeof(GameObject)));
		dust.transform.position = transform.position;
		dustSystem = dust.GetComponent<ParticleSystem>();
		dustSystem.Stop();
		dust.transform.parent = transform;
		dustRotation = dust.transform.rotation;
		
		RedGhost = (GameObject)Instantiate(Resources.Load("RedGhost",typeof(GameObject)));
		// Ghost effects sit at ground height (y = 0) under the barrel and move with it as
		// children.
		RedGhost.transform.position = new Vector3(transform.position.x,0,transform.position.z);
		RedGhost.transform.parent = transform;
		RedGhostSystem = RedGhost.GetComponent<ParticleSystem>();
		RedGhostSystem.Stop();
		
		BlueGhost = (GameObject)Instantiate(Resources.Load("BlueGhost",typeof(GameObject)));
		BlueGhost.transform.position = new Vector3(transform.position.x,0,transform.position.z);
		BlueGhost.transform.parent = transform;
		BlueGhostSystem = BlueGhost.GetComponent<ParticleSystem>();
		BlueGhostSystem.Stop();
		
		player = GameObject.Find("Player");
		playerScript = player.GetComponent<Player>();
		started = false;
		standStill = false;
		startedColor = false;
		transform.rigidbody.isKinematic = true;
	}
	
	private void Update()
	{
		// In the same frame the warning check runs before the launch check, and its larger radius
		// means it normally fires earlier.
		if(Vector3.Distance(transform.position, player.transform.position) <= 65 && !startedColor)
		{
			startedColor = true;
			StartCoroutine(StartColor());
		}
			
		if(Vector3.Distance(transform.position, player.transform.position) <= 35 && !started)
		{
			started = true;
			transform.rigidbody.isKinematic = false;
			if(!standStill)
			{
				StartCoroutine(StartAction());
			} else 
			{
				transform.rigidbody.isKinematic = false;
				// Clearing standStill lets a later invincibility period freeze the barrel again.
				standStill = false;
				StartCoroutine(StartAction());
			}
		}
		
		if(playerScript.GetInvincible() && !standStill)
		{
			transform.rigidbody.isKinematic = true;
			standStill = true;
		}
		
		if(transform.position.z < player.transform.position.z - 50f || playerScript.GetDead())
		{
			audio1.Stop();
			dustSystem.Stop();
		}
		dust.transform.rotation = dustRotation;
	}
	
	IEnumerator StartColor()
	{
		// No warning is shown if the barrel is hidden or already frozen.
		if(transform.renderer.enabled && !standStill)
		{	
			if(transform.position.x < 0)
			{
				RedGhostSystem.Play();
				audio2.pitch = 0.4f;
				audio2.Play();
			} else
			{
				BlueGhostSystem.Play();
				audio2.pitch = 0.6f;
				audio2.Play();
			}
		}
		yield return true;
	}
	
	IEnumerator StartAction()
	{
		if(transform.renderer.enabled)
		{	
			dustSystem.Play();
			audio1.Play();
		}
		
		float random = Random.Range(5.0f,10.0f);
		
		// Example: a barrel at x = -3 is pushed along +x and one at x = 3 along -x, so both head
		// toward the centre.
		if(transform.position.x < 0)
		{
			transform.rigidbody.AddForce(Vector3.right*random,ForceMode.Impulse);
		} else {
			transform.rigidbody.AddForce(Vector3.left*random,ForceMode.Impulse);
		}

		yield return true;
	}
}
