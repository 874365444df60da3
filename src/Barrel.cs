/*
 * Rolls a barrel toward the player once the player is within 60 units, pushing it along negative z
 * with a random impulse while playing dust and a rolling sound. While the player is invincible the
 * barrel's rigidbody is frozen as kinematic. Sound stops once the barrel is 50 units behind the
 * player or the player is dead.
 */
using UnityEngine;
using System.Collections;

public class Barrel : MonoBehaviour {

	private Global globals;
	private AudioSource audio1;
	private AudioClip rollingClip;
	
	GameObject dust;
	ParticleSystem dustSystem;
	Quaternion dustRotation;

	GameObject player;
	Player playerScript;
	
	bool started;
	bool standStill;
	
	void Start ()
	{
		globals = GameObject.Find("Global").GetComponent<Global>();
		audio1 = transform.gameObject.AddComponent<AudioSource>();
		audio.loop = true;
		rollingClip = (AudioClip)Instantiate(Resources.Load("Barrel_Roll",typeof(AudioClip)));
		audio1.clip = rollingClip;
		audio1.volume = 0.2f*globals.GetSoundVolume();
		
		dust = (GameObject)Instantiate(Resources.Load("Dust",typeof(GameObject)));
		dust.transform.position = transform.position;
		dustSystem = dust.GetComponent<ParticleSystem>();
		dustSystem.Stop();
		dust.transform.parent = transform;
		dustRotation = dust.transform.rotation;
		
		player = GameObject.Find("Player");
		playerScript = player.GetComponent<Player>();
		started = false;
		standStill = false;
	}
	
	private void Update()
	{
		// started makes this trigger fire only once; if invincibility froze the barrel earlier,
		// physics is switched back on before the push.
		if(Vector3.Distance(transform.position, player.transform.position) <= 60 && !started)
		{
			started = true;
			if(!standStill)
			{
				StartCoroutine(StartAction());
			} else 
			{
				transform.rigidbody.isKinematic = false;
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
		}
		// Dust is parented to the rolling barrel, so its starting world rotation is restored every
		// frame to keep it from spinning with the barrel.
		dust.transform.rotation = dustRotation;
	}
	
	IEnumerator StartAction()
	{
		// Effects start only when the barrel is visible, but the push happens either way.
		if(transform.renderer.enabled)
		{	
			dustSystem.Play();
			audio1.Play();
		}
		
		// Impulse strength is random between 15 and 35 for each barrel.
		float random = Random.Range(15.0f,35.0f);
		transform.rigidbody.AddForce(Vector3.back*random,ForceMode.Impulse);
		yield return true;
	}
}
