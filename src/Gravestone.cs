/*
 * Raises a gravestone out of the ground, with a stone sound and a dust burst, the first time the
 * player comes within 17.5 units while the stone is visible.
 */
using UnityEngine;
using System.Collections;

public class Gravestone : MonoBehaviour 
{
	private AudioSource audio1;
	private AudioClip graveStoneSound;
	private Global globals;
	private GameObject player;
	private GameObject dust;
	private ParticleSystem dustSystem;
	/// <summary>
	/// Starts true and is cleared on the first trigger, so the rise plays only once; a hidden stone
	/// stays locked until it is visible while the player is in range.
	/// </summary>
	private bool locked;
	
	void Start ()
	{
		audio1 = gameObject.AddComponent<AudioSource>();
		graveStoneSound = (AudioClip)Instantiate(Resources.Load("stones", typeof(AudioClip)));
		dust = (GameObject)Instantiate(Resources.Load("Dust", typeof(GameObject)));
		dust.transform.position = transform.position;
		dustSystem = dust.GetComponent<ParticleSystem>();
		dustSystem.Stop();
		dust.transform.parent = transform;
		globals = GameObject.Find("Global").GetComponent<Global>();
		player = GameObject.Find("Player");
		locked = true;
	}

	void Update ()
	{	
		if(Vector3.Distance(transform.position, player.transform.position) <= 17.5f && locked && renderer.enabled)
		{
			locked = false;
			audio1.PlayOneShot(graveStoneSound, (0.45f * globals.GetSoundVolume()));
			dustSystem.Play();
			StartCoroutine(MoveUp());
		}
	}
	
	private IEnumerator MoveUp()
	{
		// y climbs by five units per second from -1.9, so the rise lasts about 0.38 s; the dust is
		// held at ground level under the stone the whole time.
		float y = -1.9f;
		while (y < 0)
		{
			transform.position = new Vector3(transform.position.x, y, transform.position.z);
    		transform.Translate(Vector3.up * Time.deltaTime);
    		dust.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			yield return true;
			y += Time.deltaTime * 5;
		}
		dustSystem.Stop();
	}
}
