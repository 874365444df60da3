/*
 * Blows up this obstacle group once, when the player is invincible and within 50 units of it.
 * Start loads two particle templates from Resources and keeps them. Each child tagged "Obstacle"
 * then runs its own coroutine. The coroutine hides the child and spawns scaled, timed copies of
 * both templates at that spot. The templates are destroyed once the group is more than 25 units
 * behind the player on z.
 */
using UnityEngine;
using System.Collections;

public class ObstacleExplosion : MonoBehaviour {
	
	GameObject explosionObject;
	ParticleSystem explosionSystem;
	GameObject explosionSmallObject;
	GameObject player;
	Player playerScript;
	/// <summary>
	/// Latch that makes the trigger in Update fire only once.
	/// </summary>
	bool explode;
	
	void Start () {
		explosionObject = Instantiate(Resources.Load("ObstacleExplode", typeof(GameObject))) as GameObject;
		explosionSystem = explosionObject.GetComponent<ParticleSystem>();
		explosionSystem.Stop();
		explosionSmallObject = Instantiate(Resources.Load("ObstacleExplodeSmall", typeof(GameObject))) as GameObject;
		player = GameObject.Find("Player");
		playerScript = player.GetComponent<Player>();
		explode = false;
	}
	
	void Update () {
		
		if(playerScript.GetInvincible () && Vector3.Distance(transform.position, player.transform.position) <= 50 && explode == false){
			explode = true;
			foreach (Transform child in transform) {
				if(child.tag == "Obstacle"){
					StartCoroutine(StartExplosion (child));
				}
			}
			playerScript.PlayObstacleExplodeSound();
		}
		
		if(transform.position.z < player.transform.position.z -25 ){
			Destroy (explosionObject, 3.3f);
			Destroy (explosionSmallObject, 3.3f);
		}

	}
	
	IEnumerator StartExplosion (Transform aChild){
		// A random delay of up to 0.3 s staggers the children's bursts.
		float random = Random.Range(0.0f, 0.3f);
		yield return new WaitForSeconds(random);
		aChild.gameObject.renderer.enabled = false;
		aChild.gameObject.collider.enabled = false;
		GameObject explosionClone = Instantiate(explosionObject, aChild.position, Quaternion.identity) as GameObject;
		float scale = Random.Range(2.5f, 5);
		explosionClone.GetComponent<ParticleSystem>().startSize = scale;
		explosionClone.GetComponent<ParticleSystem>().Play();
		Destroy (explosionClone, 3.0f);
		
		GameObject explosionSmallClone = Instantiate(explosionSmallObject, aChild.position, Quaternion.identity) as GameObject;
		explosionSmallClone.GetComponent<ParticleSystem>().Play();
		// The int overload of Random.Range excludes its maximum, so the sideways kick is a whole
		// number from -7 to 6.
		float randomX = Random.Range(-7, 7);
		float randomZ = Random.Range(-7, 7);
		explosionSmallClone.rigidbody.AddForce(randomX, 15, randomZ, ForceMode.Impulse);
		Destroy (explosionSmallClone, 3.0f);
		yield return true;
	}


}
