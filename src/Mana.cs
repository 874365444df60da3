/*
 * A spinning mana pickup whose worth is rolled once at spawn from the player's z position. Further
 * into the run there is more chance of the 3-point kind and, past 8000, of the 5-point kind, each
 * with its own tint. While the player is magnetic the pickup is pulled toward them. On contact it
 * adds its value to the player's mana, tops up turbo unless turbo is in use, bumps the matching
 * counters in Global, and hides itself with a sound and a particle burst.
 */
using UnityEngine;

public class Mana : MonoBehaviour 
{
	public AudioSource audio1;
	public AudioClip manaSound;
	private Global globals;
	private GameObject picUpMana;
	private ParticleSystem picUpManaSystem;
	private GameObject player;
	private Player playerScript;
	private int manaValue;
	private int manaExtraScoreValue;

	void Start ()
	{
		globals = GameObject.Find("Global").GetComponent<Global>();
		audio1 = gameObject.AddComponent<AudioSource>();
		picUpMana = (GameObject)Instantiate(Resources.Load("PicUpMana", typeof(GameObject)));
		picUpMana.transform.position = transform.position;
		picUpManaSystem = picUpMana.GetComponent<ParticleSystem>();
		picUpManaSystem.Stop();
		player = GameObject.Find("Player");
		playerScript = player.GetComponent<Player>();
		manaValue = 1;
		manaExtraScoreValue = 50;
		// The roll is an integer from 1 to 100 inclusive, so each 'rand > N' test passes for 100 -
		// N values; rand > 80 is a 20% chance. Below z 1000 no test runs and the value stays 1.
		int rand = Random.Range(1, 101);
		float playerZPos = player.transform.position.z;
		if(playerZPos >= 1000 && playerZPos < 2000)
		{
			if(rand > 90)
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(0.3f, 0.7f, 1.0f, 0.62f);
				manaValue = 3;
			}
		}
		else if(playerZPos >= 2000 && playerZPos < 4000)
		{
			if(rand > 80)
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(0.3f, 0.7f, 1.0f, 0.62f);
				manaValue = 3;
			}
		}
		else if(playerZPos >= 4000 && playerZPos < 6000)
		{
			if(rand > 70)
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(0.3f, 0.7f, 1.0f, 0.62f);
				manaValue = 3;
			}
		}
		else if(playerZPos >= 6000 && playerZPos < 8000)
		{
			if(rand > 60)
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(0.3f, 0.7f, 1.0f, 0.62f);
				manaValue = 3;
			}
		}
		else if(playerZPos >= 8000 && playerZPos < 12500)
		{
			// From 8000 to 12500 the roll splits three ways: 1-50 keeps value 1, 51-90 gives 3 and
			// 91-100 gives 5. For example, z = 9000 with rand = 95 yields 5 and an extra score of
			// 150.
			if((rand > 50) && (rand <= 90))
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(0.3f, 0.7f, 1.0f, 0.62f);
				manaValue = 3;
			}
			else if(rand > 90)
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 0.5f, 0.45f, 0.9f);
				manaValue = 5;
			}
		}
		else if(playerZPos >= 12500 && playerZPos < 17500)
		{
			if((rand > 50) && (rand <= 80))
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(0.3f, 0.7f, 1.0f, 0.62f);
				manaValue = 3;
			}
			else if(rand > 80)
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 0.5f, 0.45f, 0.9f);
				manaValue = 5;
			}
		}
		else if(playerZPos >= 17500)
		{
			if((rand > 33) && (rand <= 66))
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(0.3f, 0.7f, 1.0f, 0.62f);
				manaValue = 3;
			}
			else if(rand > 66)
			{
				transform.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 0.5f, 0.45f, 0.9f);
				manaValue = 5;
			}
		}
		// The extra score follows the final value: 50 for 1, 100 for 3 and 150 for 5.
		if(manaValue == 3)
		{
			manaExtraScoreValue = 100;
		}
		else if(manaValue == 5)
		{
			manaExtraScoreValue = 150;
		}
	}
	
	void Update ()
	{
		transform.Rotate(120 * Time.deltaTime, 120 * Time.deltaTime, 120 * Time.deltaTime);
		// Pulls the pickup in at 50 units per second, but only within 10 units of the player.
		if(playerScript.GetMagnetic() == true && (Vector3.Distance(transform.position, player.transform.position) <= 10))
		{
			transform.position = Vector3.MoveTowards(transform.position, player.transform.position, 50 * Time.deltaTime);
		}
		if(transform.position.z < player.transform.position.z - 25)
		{
			Destroy(picUpMana);
		}
	}
	
	void OnTriggerEnter(Collider aCollider)
	{
		if(aCollider.gameObject.name == "Player")
		{
			picUpManaSystem.Play();
			playerScript.SetMana(playerScript.GetMana() + manaValue);
			// Values 1, 3 and 5 are tallied as red, blue and white mana and add 1.65, 2.15 or 3 to
			// turbo respectively.
			if(manaValue == 1)
			{
				if(!playerScript.GetUseTurbo())
				{
					playerScript.SetTurboBoost(playerScript.GetTurboBoost() + 1.65f, 15, false);
				}
				globals.redManaCollected++;
			}
			else if(manaValue == 3)
			{
				if(!playerScript.GetUseTurbo())
				{
					playerScript.SetTurboBoost(playerScript.GetTurboBoost() + 2.15f, 15, false);
				}
				globals.blueManaCollected++;
			}
			else if(manaValue == 5)
			{
				if(!playerScript.GetUseTurbo())
				{
					playerScript.SetTurboBoost(playerScript.GetTurboBoost() + 3, 15, false);
				}
				globals.whiteManaCollected++;
			}
			globals.manaCollected++;
			// Hiding the renderer and disabling the collider keep the pickup from being seen or
			// collected again while its sound finishes.
			renderer.enabled = false;
			collider.enabled = false;
			// Both bounds are ints, so the roll is -1, 0, 1 or 2 and the pitch is 0.6, 0.7, 0.8 or
			// 0.9.
			float randPitch = Random.Range(-1, 3);
			audio1.pitch = 0.7f + (randPitch/10);
			audio1.PlayOneShot(manaSound, 0.3f  * globals.GetSoundVolume());
			Destroy(picUpMana,1.5f);
		}	
	}
}
