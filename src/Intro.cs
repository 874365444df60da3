/*
 * Plays the opening cutscene in step with the audio clip on this object. Start disables the six
 * cameras and their audio listeners, starts the clip and launches three coroutines by name.
 * IntroSequence hands the view from camera to camera, PlayerMoves turns the player twice, and
 * OtherIntroThings starts the flying object and later shows the logo and prompt. Every step waits
 * on audio.time instead of its own timer, so changing the clip's timing shifts every cut. Update
 * steers the flying object along the waypoints and handles skipping to the Menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Intro : MonoBehaviour
{
	public GUISkin skin;
	public Texture gameLogoTexture;
	private GameObject gameLogo;
	
	public Camera camera01;
	public Camera camera02;
	public Camera camera03;
	public Camera camera04;
	public Camera camera05;
	public Camera camera06;
	
	private GameObject player;
	private GameObject force;
	private List<Vector3> waypoints;
	private int currentWaypoint;
	private GameObject target;
	private bool start;
	private bool targetReached;
	/// <summary>
	/// The radius within which the flying object counts a waypoint as reached and moves on to the
	/// next one.
	/// </summary>
	private float distanceToReach = 10;
	
	private GameObject blackFade;
	private bool textFade;
	private float textTimer;
	private float timer;

	void Start ()
	{
		gameLogo = new GameObject ("Game Logo");
    	gameLogo.AddComponent<GUITexture>();
    	gameLogo.guiTexture.texture = gameLogoTexture;
    	gameLogo.transform.localScale = new Vector3(0, 0, 0);
		
		player = GameObject.Find("Player");
		
		force = GameObject.Find("TheForce");
		force.transform.position = new Vector3(-1.980223f, 28.51189f, 7.792915f);
		
		waypoints = new List<Vector3>();
		waypoints.Add(new Vector3(-1.980223f, 28.51189f, 7.792915f));
		waypoints.Add(new Vector3(-15.39786f, 15.34528f, 69.0619f));
		waypoints.Add(new Vector3(17.04106f, 8.276466f, 74.87173f));
		waypoints.Add(new Vector3(-0.2326202f, 7.276466f, 106.9227f));
		waypoints.Add(new Vector3(-17.5f, 6.1f, 132.5f));
		
		target = new GameObject("Target");
		
		blackFade = GameObject.Find("BlackFade");
		
		camera01.enabled = false;
		camera01.GetComponent<AudioListener>().enabled = false;
		camera02.enabled = false;
		camera02.GetComponent<AudioListener>().enabled = false;
		camera03.enabled = false;
		camera03.GetComponent<AudioListener>().enabled = false;
		camera04.enabled = false;
		camera04.GetComponent<AudioListener>().enabled = false;
		camera05.enabled = false;
		camera05.GetComponent<AudioListener>().enabled = false;
		camera06.enabled = false;
		camera06.GetComponent<AudioListener>().enabled = false;
        
		audio.Play();
        // Started by string name because Update stops them with StopCoroutine using the same names
        // before loading the menu.
        StartCoroutine("IntroSequence");
        StartCoroutine("PlayerMoves");
        StartCoroutine("OtherIntroThings");
	}
	
	/// <summary>
	/// Aims at the current waypoint, which is still index 0 here because currentWaypoint holds its
	/// default, and sets start so Update begins steering.
	/// </summary>
	public void StartForce()
	{
		if(waypoints.Count > 0)
		{
			target.transform.position = waypoints[currentWaypoint];
			start = true;
		}
		else
		{
		}
	}
	
	void NextWaypoint()
	{
		targetReached = false;
		// At the last index the target stays put, so the object keeps circling it; a waypoint
		// appended later lets the next in-range check advance to it.
		if(currentWaypoint < waypoints.Count - 1)
		{
			currentWaypoint++;
			target.transform.position = waypoints[currentWaypoint];
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Each loop moves one camera a little per frame and, once the music passes its cut time, hands
	/// over to the next camera. The order is 01, 02, 03, 04, 06, then 05, which keeps moving until
	/// 40.5 s.
	/// </summary>
	IEnumerator IntroSequence()
	{
		blackFade.GetComponent<FadeInOutScript>().FadeInOut(3, 1);
		camera01.enabled = true;
		while(true)
		{
    		camera01.transform.Translate(Vector3.up * Time.deltaTime * 0.8f);
        	if(audio.time > 5.325f)
        	{
        		camera01.enabled = false;
				camera02.enabled = true;
    			break;
        	}
    		yield return true;
    	}
    	while(true)
    	{
    		camera02.transform.Translate(Vector3.right * Time.deltaTime * 1);
        	if(audio.time > 11.9f)
        	{
        		camera02.enabled = false;		
				camera03.enabled = true;
    			break;
        	}
    		yield return true;
    	}
    	while(true)
    	{
    		camera03.transform.Translate(Vector3.up * Time.deltaTime * 0.5f);
    		camera03.transform.LookAt(GameObject.Find("Gravestone03").transform.position);
        	if(audio.time > 17.55f)
        	{
        		camera03.enabled = false;
        		camera04.enabled = true;
    			break;
        	}
    		yield return true;	    	
    	}
    	while(true)
    	{
    		camera04.transform.Translate(Vector3.up * Time.deltaTime * 0.7f);
    		camera04.transform.LookAt(GameObject.Find("TheForce").transform.position);
        	if(audio.time > 23.3f)
        	{
        		camera04.enabled = false;
        		camera06.enabled = true;				
    			break;
        	}
    		yield return true;	    	
    	}
    	while(true)
    	{
    		camera06.transform.Translate(Vector3.down * Time.deltaTime * 0.5f);
        	if(audio.time > 29.9f)
        	{
        		camera06.enabled = false;
        		camera05.enabled = true;				
    			break;
        	}
    		yield return true;
    	} 
    	while(true)
    	{
    		camera05.transform.Translate(Vector3.right * Time.deltaTime * 0.2f);
    		camera05.transform.Translate(Vector3.up * Time.deltaTime * 0.2f);
        	if(audio.time > 40.5f)
        	{
    			break;
        	}
    		yield return true;
    	}
	}
	
	/// <summary>
	/// Idle waits surround two short turns, one between 16.4 s and 17.2 s and one in the opposite
	/// direction between 31 s and 32 s.
	/// </summary>
	IEnumerator PlayerMoves()
	{
        while(true)
        {
        	if(audio.time > 16.4f)
        	{
    			break;
        	}
    		yield return true;
        }
        while(true)
        {
            player.transform.RotateAround(Vector3.up, -1.75f * Time.deltaTime);
        	if(audio.time > 17.2f)
        	{
    			break;
        	}
    		yield return true;
        }      
        while(true)
        {
        	if(audio.time > 31)
        	{
    			break;
        	}
    		yield return true;
        }   
        while(true)
        {
            player.transform.RotateAround(Vector3.up, 2.75f * Time.deltaTime);
        	if(audio.time > 32)
        	{
    			break;
        	}
    		yield return true;
        }       
	}
	
	IEnumerator OtherIntroThings()
	{
        while(true)
        {
			if(audio.time > 17.25f)
			{
				break;
			}
    		yield return true;
        }
        StartForce();
        while(true)
        {
			if(audio.time > 31)
			{
				break;
			}
    		yield return true;
        }
        // Appending a sixth waypoint at 31 s gives NextWaypoint somewhere to go once the object
        // has reached the fifth one.
        waypoints.Add(new Vector3(50, 60, 300));
        while(true)
        {
			if(audio.time > 36.5f)
			{
				break;
			}
    		yield return true;
        }  
        // Turns on the logo fade and the "click to continue" prompt, and also enables the click,
        // enter and button checks in Update.
        textFade = true;
	}

	void Update ()
	{	
        if(start)
        {
            // targetReached is cleared again inside NextWaypoint, so this check runs on every
            // frame the object is within range.
            if(Vector3.Distance(force.transform.position, target.transform.position) < distanceToReach && !targetReached)
            {
                targetReached = true;
                NextWaypoint();
            }
            Quaternion newRotation = Quaternion.LookRotation(target.transform.position - force.transform.position);
            // Turns toward the target at a rate scaled by frame time while moving forward at 24.9
            // units per second, so the object flies in arcs instead of snapping to each point.
            force.transform.rotation = Quaternion.Slerp(force.transform.rotation, newRotation, Time.deltaTime * 1.75f);
            force.transform.Translate(Vector3.forward * Time.deltaTime * 24.9f);
        }
		if(textFade)
		{
			// Dividing by three makes the fade take three seconds: textTimer reaches 1 after 3 s,
			// and from then on the logo alpha stays at full.
			textTimer = textTimer + (Time.deltaTime / 3);
		}
		if(textFade)
		{
			gameLogo.transform.position = new Vector3(0.5f, 0.5f, 1);
			gameLogo.guiTexture.pixelInset = new Rect (-205, -25, 400, 112);
			if(textTimer < 1)
			{
				gameLogo.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, (1 * textTimer));
			}
			else
			{
				gameLogo.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 1);
			}
			if(Input.GetKey("s") || Input.GetMouseButtonDown(0) || Input.GetKeyDown("enter") || Input.GetKeyDown("return") || Input.GetButtonDown("StartJoy") || Input.GetButtonDown("Fire1Joy") || Input.GetButtonDown("Jump2"))
			{
	        	StopCoroutine("IntroSequence");
	        	StopCoroutine("PlayerMoves");
	        	StopCoroutine("OtherIntroThings");
				Application.LoadLevel("Menu");
			}
		}
		// 'S' or the joystick start button skips at any time, not only after the prompt appears.
		if(Input.GetKey("s") || Input.GetButtonDown("StartJoy"))
		{
        	StopCoroutine("IntroSequence");
        	StopCoroutine("PlayerMoves");
        	StopCoroutine("OtherIntroThings");
			Application.LoadLevel("Menu");
		}
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		skin.label.alignment = TextAnchor.MiddleCenter;
		skin.label.fontSize = 16;
		if(textFade)
		{
			// The prompt reaches its 0.8 alpha cap after 2.4 s, sooner than the logo reaches full.
			if(textTimer < 0.8f)
			{
				GUI.color = new Color(255, 255, 255, textTimer);
			}
			else
			{
				GUI.color = new Color(255, 255, 255, 0.8f);
			}
			skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(0 , 40, Screen.width, Screen.height), "click to continue");		
		}
		if(!textFade)
		{		
			skin.label.alignment = TextAnchor.LowerRight;
			GUI.Label(new Rect(-10 , -5, Screen.width, Screen.height), "press 'S' to skip");
		}
	}
}
