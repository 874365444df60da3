/*
 * Tips a coffin over sideways toward x = 0 once the player comes within 35 units. The coroutine
 * first plays a coloured ghost effect and a signal sound: blue with a higher pitch on the
 * positive-x side, red with a lower pitch otherwise. It then waits 0.6 seconds, plays the falling
 * sound and applies a fixed impulse of 3.75. While the player is invincible the rigidbody is made
 * kinematic.
 */
using UnityEngine;
using System.Collections;

public class Coffin : MonoBehaviour {
	
	private Global globals;
	private AudioSource audio1;
	private AudioClip signalClip;
	private AudioSource audio2;
	private AudioClip fallinClip;
	
	GameObject player;
	Player playerScript;
	
	GameObject RedGhost;
	ParticleSystem RedGhostSystem;
	GameObject BlueGhost;
	ParticleSystem BlueGhostSystem;
		
	bool started;
	bool standStill;
	
	void Start ()
	{
		globals = GameObject.Find("Global").GetComponent<Global>();
		audio1 = transform.gameObject.AddComponent<AudioSource>();
		signalClip = (AudioClip)Instantiate(Resources.Load("Signal",typeof(AudioClip)));
		audio1.clip = signalClip;
		audio1.volume = 0.2f*globals.GetSoundVolume();
		audio2 = transform.gameObject.AddComponent<AudioSource>();
		fallinClip = (AudioClip)Instantiate(Resources.Load("Falling",typeof(AudioClip)));
		audio2.clip = fallinClip;
		audio2.volume = 0.25f*globals.GetSoundVolume();
		
		player = GameObject.Find("Player");
		playerScript = player.GetComponent<Player>();
		
		RedGhost = (GameObject)Instantiate(Resources.Load("RedGhost",typeof(GameObject)));
		RedGhost.transform.position = new Vector3(transform.position.x,0,transform.position.z);
		RedGhost.transform.parent = transform;
		RedGhostSystem = RedGhost.GetComponent<ParticleSystem>();
		RedGhostSystem.Stop();
		
		BlueGhost = (GameObject)Instantiate(Resources.Load("BlueGhost",typeof(GameObject)));
		BlueGhost.transform.position = new Vector3(transform.position.x,0,transform.position.z);
		BlueGhost.transform.parent = transform;
		BlueGhostSystem = BlueGhost.GetComponent<ParticleSystem>();
		BlueGhostSystem.Stop();
		
		started = false;
		standStill = false;
	}
	
	private void Update()
	{
		// started is set even when the coffin is frozen, so a coffin the player reaches during
		// invincibility never runs its fall.
		if(Vector3.Distance(transform.position, player.transform.position) <= 35 && !started)
		{
			started = true;
			
			if(!standStill)
			{
				StartCoroutine(StartAction());
			}
		}
		
		if(playerScript.GetInvincible() && !standStill)
		{
			transform.rigidbody.isKinematic = true;
			standStill = true;
		}
	}
	
	IEnumerator StartAction()
	{
		if(transform.position.x > 0)
		{
			BlueGhostSystem.Play();
			audio1.pitch = 0.6f;
			audio1.Play();
		} else 
		{
			RedGhostSystem.Play();
			audio1.pitch = 0.4f;
			audio1.Play();
		}
		
		// If invincibility makes the body kinematic during this wait, the impulse below has no
		// effect, because forces are ignored on kinematic rigidbodies.
		yield return new WaitForSeconds(0.6f);
		audio2.Play();
		if(transform.position.x > 0)
		{
			transform.rigidbody.AddForce(-3.75f,0,0,ForceMode.Impulse);
		} else {
			transform.rigidbody.AddForce(3.75f,0,0,ForceMode.Impulse);
		}
		yield return true;
	}
}
