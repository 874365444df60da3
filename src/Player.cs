/*
 * Runs the player character each frame while it is alive. It moves forward at normal or turbo
 * speed and eases toward a ±30° yaw to steer. It plays footstep and breathing sounds on timers and
 * casts three spells paid for with mana counted in Global. Turbo drains turboBoost, which stays
 * within 0..100 and is reported to GameGUI. The white spell makes the player invincible for 15 s,
 * forces turbo and turns off collisions between layers 0 and 10. Hitting an "Obstacle" while not
 * invincible sets dead; after that Update only stops effects and floats the body upward.
 */
using UnityEngine;
using System;
using System.Collections;

public class Player : MonoBehaviour {

	public AudioClip footsteps01;
	public AudioClip footsteps02;
	public AudioClip footsteps03;
	public AudioClip footsteps04;
	public AudioClip breathing01;
	public AudioClip breathing02;
	public AudioClip breathing03;
	public AudioClip turboSoundClip;
	public AudioClip spellSoundClip;
	public AudioClip magnetLoopSoundClip;
	public AudioClip playerHitClip;
	public AudioClip obstacleExplodeClip;

	/// <summary>
	/// audio1 plays footsteps, audio2 breathing (its pitch follows speed), audio3 turbo, audio4
	/// spells, audio5 the magnet loop, audio6 the hit sound and audio7 obstacle explosions.
	/// </summary>
	AudioSource audio1;
	AudioSource audio2;
	AudioSource audio3;
	AudioSource audio4;
	AudioSource audio5;
	AudioSource audio6;
	AudioSource audio7;
	AudioSource audio8;
	
	public GameObject particleGameOverSmoke;
	
	GameObject playerMesh;
	GameObject realPlayerMesh;
	
	ParticleSystem redPower;
	ParticleSystem bluePower;
	
	ParticleSystem bluePowerSmall;
	ParticleSystem bluePowerSmallRed;
	
	ParticleSystem whitePower;
	ParticleSystem whitePowerSmall;
	ParticleSystem whitePowerSmallTwo;
	
	ParticleSystem turboPower;
	
	/// <summary>
	/// Forward speeds in units per second, set in Start to 27.5 normally and 47.5 under turbo.
	/// </summary>
	float speed;	
	float turbo;
	
	bool turboSound;
	
	bool jump;

	float timer;
	
	float footstepRate = .3f;
	/// <summary>
	/// Alternates between 0 and 1 to choose between the two pairs of footstep clips.
	/// </summary>
	float footstepIndex;
	
	float breathingRate = .88f;
	float timer2;
	
	GameGUI gameGUI;
	Global globals;

	bool dead;
	int score;
	
	int mana;
	float turboBoost;
	bool useTurbo;

	/// <summary>
	/// Spell timers count down only while their spell is active and reset to 15 s when it ends.
	/// </summary>
	float whitePowerTimer;
	bool invincible;

	float bluePowerTimer;
	bool magnetic;
	
	string jumpKey;
	string jumpKeyTwo;
	string turboKey;
	string turboKeyTwo;
	
	// Use this for initialization
	void Start () {
		globals = GameObject.Find("Global").GetComponent<Global>();
		audio1 = transform.gameObject.AddComponent<AudioSource>();
		audio2 = transform.gameObject.AddComponent<AudioSource>();
		audio2.pitch = .925f;
		audio3 = transform.gameObject.AddComponent<AudioSource>();
		audio4 = transform.gameObject.AddComponent<AudioSource>();
		audio5 = transform.gameObject.AddComponent<AudioSource>();
		audio5.loop = true;
		// The magnet loop's volume is scaled by the global sound volume only once, here.
		audio5.volume = .4f * globals.GetSoundVolume();
		audio5.clip = magnetLoopSoundClip;
		audio6 = transform.gameObject.AddComponent<AudioSource>();
		audio7 = transform.gameObject.AddComponent<AudioSource>();
		
		playerMesh = transform.FindChild ("PlayerMesh").gameObject;
		realPlayerMesh = playerMesh.transform.FindChild("dokebimusa").gameObject;
		
		
		redPower = transform.FindChild ("RedPower").GetComponent<ParticleSystem>();
		redPower.Stop();
		
		bluePower = transform.FindChild ("BluePower").GetComponent<ParticleSystem>();
		bluePower.Stop();
		
		bluePowerSmall = transform.FindChild ("BluePowerSmall").GetComponent<ParticleSystem>();
		bluePowerSmall.Stop();
		
		bluePowerSmallRed = transform.FindChild ("BluePowerSmallRed").GetComponent<ParticleSystem>();
		bluePowerSmallRed.Stop();

		whitePower = transform.FindChild ("WhitePower").GetComponent<ParticleSystem>();
		whitePower.Stop();

		whitePowerSmall = transform.FindChild ("WhitePowerSmall").GetComponent<ParticleSystem>();
		whitePowerSmall.Stop();
		
		whitePowerSmallTwo = transform.FindChild ("WhitePowerSmallTwo").GetComponent<ParticleSystem>();
		whitePowerSmallTwo.Stop();
		
		turboPower = transform.FindChild ("TurboPower").GetComponent<ParticleSystem>();
		turboPower.Stop();

		speed = 27.5f;
		turbo = 47.5f;
		
		turboSound = false;
		
		gameGUI = GameObject.Find("World").GetComponent<GameGUI>();
		
		dead = false;
		score = 0;
		
		mana = 0;
		turboBoost = 100;
		gameGUI.StartIncDecTurboLabel(175, true);
		useTurbo = false;

		whitePowerTimer = 15.0f;
		invincible = false;

		bluePowerTimer = 15.0f;
		magnetic = false;

		// The layer-collision setting is global physics state, so it is re-enabled in case a
		// previous invincibility left it off.
		Physics.IgnoreLayerCollision (0, 10, false);
		
		jumpKey = "space";
		jumpKeyTwo = "space";
		turboKey = "w";
		turboKeyTwo = "up";
		if(globals.GetSwitched()){
			jumpKey = "w";
			jumpKeyTwo = "up";
			turboKey = "space";
			turboKeyTwo = "space";
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(dead == false){
			// Turbo runs while a turbo key or axis is held and boost remains, or always while
			// invincible, whatever the boost.
			if(((Input.GetKey(turboKey) || Input.GetKey(turboKeyTwo) || Input.GetAxis("VerticalJoy") > 0.125f || Input.GetAxis("Turbo2") > 0.2f) && turboBoost > 0) || invincible == true){
				
				// Latch so the turbo sound and particles start once per turbo stretch, not every
				// frame.
				if(turboSound == false){
					turboSound = true;
					audio3.PlayOneShot(turboSoundClip, 0.5f * globals.GetSoundVolume());
					ShowTurboPower();
				}

				if(invincible == false){
					useTurbo = true;
					// Drains 15 boost per second, so a full bar of 100 lasts about 6.7 s;
					// invincible turbo costs nothing.
					SetTurboBoost(GetTurboBoost() - Time.deltaTime * 15.0f, 15.0f, false);
				}
			
				transform.Translate(Vector3.forward * Time.deltaTime * turbo);
				playerMesh.animation["run"].speed = 1.25f;
				
				footstepRate = .225f;
				breathingRate = .75f;
				audio2.pitch = .975f;
			} else {
				
				turboPower.Stop();
				turboSound = false;
				useTurbo = false;
				transform.Translate(Vector3.forward * Time.deltaTime * speed);
				playerMesh.animation["run"].speed = 1.0f;
				
				footstepRate = .325f;
				breathingRate = .85f;
				audio2.pitch = .925f;
			}
			
			// A positive joystick axis steers left. Steering only happens inside x = ±2.25 and
			// never mid-jump. Otherwise the player eases back to facing straight ahead.
			if((Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) ||Input.GetAxis("HorizontalJoy") > 0.1f) && transform.position.x > -2.25f && jump == false){
				Quaternion newRotation = Quaternion.Euler(new Vector3(0, -30, 0));
				transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * 7.0f);
			}
			else if((Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || Input.GetAxis("HorizontalJoy") < -0.1f) && transform.position.x < 2.25f && jump == false){
				Quaternion newRotation = Quaternion.Euler(new Vector3(0, 30, 0));
				transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * 7.0f);
			} else {
				Quaternion newRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * 7.0f);
			}
			
			if( transform.position.y <= 0.0f){
				jump = false;
			}
			
			// Stop halts every animation on the mesh while airborne; the CrossFade restarts
			// running once the player has landed.
			playerMesh.animation.CrossFade("run");
			if(jump == true){
				playerMesh.animation.Stop();
			}
			
			timer += Time.deltaTime;
			// At normal pace a step sounds every 0.325 s, taking one random clip from the current
			// pair.
			if(timer > footstepRate && jump == false){
				timer = 0;
				int random = UnityEngine.Random.Range(0, 2);
				if(footstepIndex == 0.0f){
					if(random == 0){
						audio1.PlayOneShot(footsteps01, .4f * globals.GetSoundVolume());
					} else {
						audio1.PlayOneShot(footsteps02, .4f * globals.GetSoundVolume());
					}
				}
				else if(footstepIndex == 1.0f){
					if(random == 0){
						audio1.PlayOneShot(footsteps03, .4f * globals.GetSoundVolume());
					} else {
						audio1.PlayOneShot(footsteps04, .4f * globals.GetSoundVolume());
					}
				}

				footstepIndex ++;
				if(footstepIndex > 1.0f){
					footstepIndex = 0.0f;
				}
				
			}
			
			timer2 += Time.deltaTime;
			if(timer2 > breathingRate && jump == false){
				timer2 = 0;
				// The int overload yields 0, 1 or 2, one for each breathing clip.
				int random = UnityEngine.Random.Range(0, 3);
				if(random == 0){
					audio2.PlayOneShot(breathing01, .31f * globals.GetSoundVolume());
				} else if(random == 1){
					audio2.PlayOneShot(breathing02, .31f * globals.GetSoundVolume());
				} else if(random == 2){
					audio2.PlayOneShot(breathing03, .31f * globals.GetSoundVolume());
				}
			}
			
			if(Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1) || Input.GetButtonDown("Fire1Joy")){
				// The red spell refills turbo, so it is refused when the bar is already at 100.
				if(globals.GetRedMana() > 0 && turboBoost < 100){
					ShowRedPower();
					UseRedMana();
					audio4.PlayOneShot(spellSoundClip, .7f * globals.GetSoundVolume());
					globals.usedRedGame++;
				}
			}
			
			if(Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetButtonDown("Fire2Joy")){
				if(globals.GetBlueMana() > 0 && magnetic == false){
					ShowBluePower();
					UseBlueMana();
					audio4.PlayOneShot(spellSoundClip, .7f * globals.GetSoundVolume());
					audio5.Play();
					globals.usedBlueGame++;
				}
			}

			if(Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Alpha3) || Input.GetButtonDown("Fire3Joy")){
				if(globals.GetWhiteMana() > 0 && invincible == false){
					ShowWhitePower();
					UseWhiteMana();
					audio4.PlayOneShot(spellSoundClip, .7f * globals.GetSoundVolume());
					globals.usedWhiteGame++;
				}
			}
			
			// The cast happens before multiplying, so z = 12.7 gives 12 * 20 = 240.
			score = (int)(transform.position.z) * 20;
			
			if(magnetic == true){
				bluePowerTimer -= Time.deltaTime;
			}
			
			// When the magnet timer runs out, the loop sound stops and the timer resets for the
			// next cast.
			if(bluePowerTimer <= 0.0f){
				audio5.Stop();
				magnetic = false;
				bluePowerTimer = 15.0f;
			}
			
			if(invincible == true){
				whitePowerTimer -= Time.deltaTime;
			}
			
			// When invincibility ends, collisions between layers 0 and 10 are turned back on.
			if(whitePowerTimer <= 0.0f){
				invincible = false;
				whitePowerTimer = 15.0f;
				Physics.IgnoreLayerCollision (0, 10, false);
			}
		}
		
		if(dead == true){
			audio1.Stop();
			audio2.Stop();
			audio5.Stop();
			turboPower.Stop();
			bluePowerSmall.Stop();
			bluePowerSmallRed.Stop();
			whitePowerSmall.Stop();
			whitePowerSmallTwo.Stop();
			
			// Kinematic mode turns off gravity, so the body rises at 1 unit per second until it
			// reaches y = 7.5.
			transform.rigidbody.isKinematic = true;
			if(transform.position.y < 7.5f){
				transform.Translate(Vector3.up * Time.deltaTime * 1.0f);
			}
		}
	}
	
	void FixedUpdate () {
		
		// A jump is a single upward impulse of 15 in local space and is counted in Global. It
		// cannot repeat until Update sees y ≤ 0.
		if(Input.GetKey(jumpKey) || Input.GetKey(jumpKeyTwo) || Input.GetButton("Jump2")){
			if(jump == false){
				jump = true;
				transform.rigidbody.AddRelativeForce(0f, 15f, 0f, ForceMode.Impulse);
				globals.jumps++;
			}
		}
		
		// Pins the player to the track width of x within ±2.25, whatever physics pushed it to.
		if(transform.position.x < -2.25f){
			transform.position = new Vector3(-2.25f, transform.position.y, transform.position.z);
		} else if(transform.position.x > 2.25f){
			transform.position = new Vector3(2.25f, transform.position.y, transform.position.z);
		}
		
	}

	public bool GetDead(){
		return dead;
	}
	
	public int GetScore(){
		return score;
	}
	
	public void SetScore(int newValue){
		score = newValue;
	}
	
	public int GetMana(){
		return mana;	
	}
	
	public void SetMana(int newValue){
		mana = newValue;
	}
	
	public float GetTurboBoost(){
		return turboBoost;
	}
	
	/// <summary>
	/// Returns early when already full and asked for 100 or more, so the GUI is not retriggered.
	/// Otherwise the value is clamped, e.g. 103 becomes 100 and -2 becomes 0, and the label is
	/// updated.
	/// </summary>
	public void SetTurboBoost(float newValue, float labelSpeed, bool instant){
		if(newValue >= 100 && turboBoost == 100.0f){
			return;
		}
		turboBoost = newValue;
		if(turboBoost > 100.0f){
			turboBoost = 100.0f;
		}
		if(turboBoost < 0.0f){
			turboBoost = 0.0f;
		}
		
		gameGUI.StartIncDecTurboLabel(labelSpeed, instant);
	}
	
	public bool GetUseTurbo(){
		return useTurbo;
	}

	public bool GetMagnetic(){
		return magnetic;
	}

	public bool GetInvincible(){
		return invincible;
	}
	
	public void PlayObstacleExplodeSound(){
		// Stopping first keeps overlapping explosion sounds from stacking when several groups blow
		// up close together.
		audio7.Stop();
		audio7.PlayOneShot(obstacleExplodeClip, 1.0f * globals.GetSoundVolume());
	}
	
	public void ShowRedPower () {
		redPower.Play();
	}
	
	public void ShowBluePower () {
		bluePower.Play();
	}

	public void ShowWhitePower () {
		whitePower.Play();
	}
	
	public void ShowTurboPower () {
		turboPower.Play();
	}	

	void UseRedMana () {
		globals.SetRedMana(globals.GetRedMana() - 1);
		SetTurboBoost(100.0f, 190.0f, true);
	}
	
	void UseBlueMana () {
		globals.SetBlueMana(globals.GetBlueMana() - 1);
		magnetic = true;
		// The two small effects start 0.5 units ahead of and behind the player, then
		// RotateSmallBluePower orbits them.
		bluePowerSmall.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f , transform.position.z + 0.5f);
		bluePowerSmall.Play();
		bluePowerSmallRed.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f , transform.position.z - 0.5f);
		bluePowerSmallRed.Play();
		StartCoroutine(RotateSmallBluePower());
	}

	void UseWhiteMana () {
		// Repeats the invincibility check from Update, so a cast never stacks or double-charges.
		if(invincible == false){
			globals.SetWhiteMana(globals.GetWhiteMana() - 1);
			invincible = true;
			Physics.IgnoreLayerCollision (0 , 10, true);
			StartCoroutine(PlayerVisibleToggle());
			whitePowerSmall.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f , transform.position.z + 0.5f);
			whitePowerSmall.Play();
			whitePowerSmallTwo.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f , transform.position.z - 0.5f);
			whitePowerSmallTwo.Play();
			StartCoroutine(RotateSmallWhitePower());
		}
	}
		
	/// <summary>
	/// time grows four times as fast as real time, so the 60-unit loop lasts 15 s, the same as
	/// bluePowerTimer. Each frame the effects orbit 560° per second about two axes, centred 0.75
	/// above the player.
	/// </summary>
	IEnumerator RotateSmallBluePower () {
		float time = 0.0f;
		while (time < 60.0f){
			bluePowerSmall.gameObject.transform.RotateAround (new Vector3(transform.position.x, transform.position.y + 0.75f , transform.position.z), Vector3.left, 560 * Time.deltaTime);
			bluePowerSmall.gameObject.transform.RotateAround (new Vector3(transform.position.x, transform.position.y + 0.75f , transform.position.z), Vector3.up, 560 * Time.deltaTime);
			bluePowerSmallRed.gameObject.transform.RotateAround (new Vector3(transform.position.x, transform.position.y + 0.75f , transform.position.z), Vector3.left, 560 * Time.deltaTime);
			bluePowerSmallRed.gameObject.transform.RotateAround (new Vector3(transform.position.x, transform.position.y + 0.75f , transform.position.z), Vector3.up, 560 * Time.deltaTime);
			yield return true;
			time += Time.deltaTime * 4.0f;
		}
		bluePowerSmall.Stop();
		bluePowerSmallRed.Stop();
	}
	
	IEnumerator RotateSmallWhitePower () {
		float time = 0.0f;
		while (time < 60.0f){
			whitePowerSmall.gameObject.transform.RotateAround (new Vector3(transform.position.x, transform.position.y + 0.75f , transform.position.z), Vector3.left, 560 * Time.deltaTime);
			whitePowerSmall.gameObject.transform.RotateAround (new Vector3(transform.position.x, transform.position.y + 0.75f , transform.position.z), Vector3.up, 560 * Time.deltaTime);
			whitePowerSmallTwo.gameObject.transform.RotateAround (new Vector3(transform.position.x, transform.position.y + 0.75f , transform.position.z), Vector3.left, 560 * Time.deltaTime);
			whitePowerSmallTwo.gameObject.transform.RotateAround (new Vector3(transform.position.x, transform.position.y + 0.75f , transform.position.z), Vector3.up, 560 * Time.deltaTime);
			yield return true;
			time += Time.deltaTime * 4.0f;
		}
		whitePowerSmall.Stop();
		whitePowerSmallTwo.Stop();
	}
	
	/// <summary>
	/// time grows eight units per second, so the 120-unit loop lasts 15 s and each whole value
	/// lasts 1/8 s. Below 80 the mesh hides on even values. From 80 to 100 it hides on every third
	/// value, then on every fourth, so the blinking slows as invincibility nears its end.
	/// </summary>
	IEnumerator PlayerVisibleToggle () {
		float time = 0.0f;
		while (time < 120.0f){
			if(time < 80.0){ 
				if((int)time % 2 == 0){
					realPlayerMesh.renderer.enabled = false;
				} else {
					realPlayerMesh.renderer.enabled = true;
				}
			}
			else if (time > 80.0f && time < 100.0f){ 
				if((int)time % 3 == 0){
					realPlayerMesh.renderer.enabled = false;
				} else {
					realPlayerMesh.renderer.enabled = true;
				}
			}
			else {
				if((int)time % 4 == 0){
					realPlayerMesh.renderer.enabled = false;
				} else {
					realPlayerMesh.renderer.enabled = true;
				}
			}
			yield return true;
			time += Time.deltaTime * 8.0f;
		}
		// Makes sure the mesh is left visible whatever step the blink loop stopped on.
		realPlayerMesh.renderer.enabled = true;
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "Obstacle" && dead == false && invincible == false){
			audio6.PlayOneShot(playerHitClip, .9f * globals.GetSoundVolume());
			dead = true;
			gameGUI.StartSteps ();
			// Hides the mesh and spawns a game-over smoke effect 1 unit above the player, removed
			// after 5 s.
			transform.FindChild ("PlayerMesh").FindChild("dokebimusa").renderer.enabled = false;
			
			GameObject particleSmokeClone = Instantiate(particleGameOverSmoke, new Vector3(transform.position.x, transform.position.y +1.0f, transform.position.z), Quaternion.identity) as GameObject;
			Destroy (particleSmokeClone, 5.0f);
		}
	}
	
	
}
