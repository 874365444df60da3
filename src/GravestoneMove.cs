/*
 * Gives a gravestone a chance to slide sideways as the player approaches. Within 46 units,
 * StartColor picks a direction at random and, if the stone is visible, plays a matching blue or
 * red ghost effect with a signal sound. Once the stone is less than 17.5 units ahead of the player
 * on z, StartAction slides it in that direction and the stone sound plays. Both triggers fire only
 * once per stone.
 */
using UnityEngine;
using System.Collections;

public class GravestoneMove : MonoBehaviour 
{
	private Global globals;
	private AudioSource audio1;
	private AudioClip signalClip;
	private AudioSource audio2;
	private AudioClip stoneClip;
	private GameObject player;
	private GameObject RedGhost;
	private ParticleSystem RedGhostSystem;
	private GameObject BlueGhost;
	private ParticleSystem BlueGhostSystem;
	private bool startedColor;
	private bool startedAction;
	/// <summary>
	/// 0 means slide left, 1 slide right and 2 stay put; it is written only in StartColor and keeps
	/// its initial 0 if the stone is hidden at that moment.
	/// </summary>
	private int direction;
	private float startPosX;
	
	void Start ()
	{
		globals = GameObject.Find("Global").GetComponent<Global>();
		audio1 = gameObject.AddComponent<AudioSource>();
		signalClip = (AudioClip)Instantiate(Resources.Load("Signal", typeof(AudioClip)));
		audio1.clip = signalClip;
		audio1.volume = 0.3f * globals.GetSoundVolume();
		audio2 = gameObject.AddComponent<AudioSource>();
		stoneClip = (AudioClip)Instantiate(Resources.Load("stones", typeof(AudioClip)));
		audio2.clip = stoneClip;
		audio2.volume = 0.45f * globals.GetSoundVolume();
		player = GameObject.Find("Player");
		RedGhost = (GameObject)Instantiate(Resources.Load("RedGhost", typeof(GameObject)));
		RedGhost.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		RedGhost.transform.parent = transform;
		RedGhostSystem = RedGhost.GetComponent<ParticleSystem>();
		RedGhostSystem.Stop();
		BlueGhost = (GameObject)Instantiate(Resources.Load("BlueGhost", typeof(GameObject)));
		BlueGhost.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		BlueGhost.transform.parent = transform;
		BlueGhostSystem = BlueGhost.GetComponent<ParticleSystem>();
		BlueGhostSystem.Stop();
		startedColor = false;
		startedAction = false;
		direction = 0;
		startPosX = transform.position.x;
	}
	
	void Update ()
	{	
		if(Vector3.Distance(transform.position, player.transform.position) <= 46 && !startedColor)
		{
			startedColor = true;
			StartCoroutine(StartColor());
		}
		if(transform.position.z < player.transform.position.z + 17.5 && !startedAction)
		{
			startedAction = true;
			StartCoroutine(StartAction());
			if(renderer.enabled)
			{
				audio2.Play();
			}
		}
	}
	
    private IEnumerator StartColor()
    {
    	if(renderer.enabled)
    	{
	    	// The int overload excludes the upper bound, so the roll is 0, 1 or 2, each about one
	    	// in three; 2 plays no effect and later produces no move.
	    	int random = Random.Range(0, 3);
	    	if(random == 0)
	    	{
	    		BlueGhostSystem.Play();
				audio1.pitch = 0.6f;
				audio1.Play();
	    	}
	    	else if(random == 1)
	    	{
	    		RedGhostSystem.Play();
				audio1.pitch = 0.4f;
				audio1.Play();
	    	}
			direction = random;
		}
        yield return true;
    }
	
    private IEnumerator StartAction()
    {
		// x grows by 0.25 per frame until it reaches 3, so the slide takes 12 frames, ends 2.75
		// units from startPosX and does not depend on frame time.
		if(direction == 0)
		{
	        float x = 0f;
	        while(x < 3)
	        {
	    		transform.position = new Vector3(startPosX - x, transform.position.y, transform.position.z);
	    		yield return true;
				x = x + 0.25f;
	        }
        }
		else if(direction == 1)
		{
	        float x = 0f;
	        while(x < 3)
	        {
	    		transform.position = new Vector3(startPosX + x, transform.position.y, transform.position.z);
	    		yield return true;
				x = x + 0.25f;
	        }
        }
        yield return true;
    }
}
