/*
 * Reports one session's play statistics to a web endpoint using GET requests. Start stores a new
 * random session ID in PlayerPrefs and copies it, with the saved games-started count plus one,
 * into the Global component on the same object. It then starts the Stats loop, which sends one
 * insert and afterwards an update every 30 seconds with every counter held in Global. Each request
 * is signed with an MD5 hex digest of a fixed prefix, the games-started count and secretKey.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System;
using System.Text;

public class StatsController : MonoBehaviour {

	private Global globalsScript;

	private bool firstInsert;
	
	/// <summary>
	/// Appended after the games-started count before hashing, so the digest depends on it while the
	/// key itself never appears in the URL.
	/// </summary>
	private string secretKey = "SECRET_KEY_PLACEHOLDER";
	
    private string insertURL = "http://stats.example/insert.php?";
    private string updateURL = "http://stats.example/update.php?";

	void Awake(){


	}


	void Start () {
		// Keeps this object, and with it the reporting loop, alive across scene loads.
		DontDestroyOnLoad(this);

		globalsScript = GetComponent<Global>();


		// The int overload of Random.Range excludes the upper bound, so IDs run from 0 to
		// 999999998; each Start replaces the stored one.
		PlayerPrefs.SetInt("RandomSessionID", UnityEngine.Random.Range(0,999999999));


		int gamesStarted = PlayerPrefs.GetInt("GamesStarted");
		if(gamesStarted == 0){
			PlayerPrefs.SetInt("GamesStarted", 0);
		}
		Debug.Log(gamesStarted);

		PlayerPrefs.Save();

		int randomSessionID = PlayerPrefs.GetInt("RandomSessionID");
		int gamesStarted2 = PlayerPrefs.GetInt("GamesStarted");


		PlayerPrefs.Save();

		globalsScript.randSessionID = randomSessionID;
		// Global gets the stored count plus one, e.g. a stored 4 reports as 5, and a missing key
		// reads as 0 and reports as 1.
		globalsScript.gamesStarted = gamesStarted2 + 1;


		StartCoroutine(Stats());

	}

	IEnumerator Stats() {
		while(true){
			// The insert request is started only on the first pass, in the same frame just before
			// the first update.
			if(firstInsert == false){
				StartInsert(PlayerPrefs.GetInt("RandomSessionID"), globalsScript.gamesStarted);
				firstInsert = true;
			}
			StartUpdate();
			// Later passes send only updates, one per 30 seconds of scaled time, until the object
			// is destroyed.
			yield return new WaitForSeconds(30);
		}
	}



	public void StartInsert(int randomSessionID, int gamesStarted){
		StartCoroutine(InsertStats(randomSessionID, gamesStarted));
	}

	public void StartUpdate(){
		StartCoroutine(UpdateStats());
	}
	
	
	IEnumerator InsertStats(int randomSessionID, int gamesStarted){
		string hash = Md5Sum("777String777" + gamesStarted + secretKey);

		string post_url = insertURL + "rand_session_id=" + randomSessionID + "&games_started=" + gamesStarted + "&hash=" + hash;

		Debug.Log(post_url);
		
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done
		
		if (hs_post.error != null)
		{
			print("There was an error posting the high score: " + hs_post.error);
		}
	}
	
	
	IEnumerator UpdateStats(){
		
		string hash = Md5Sum("777String777" + globalsScript.gamesStarted + secretKey);
		
		// The digest covers only the games-started count, so it is the same for every update in a
		// session.
		string post_url = updateURL + 
			"rand_session_id=" 					+ globalsScript.randSessionID +
			"&games_started="					+ globalsScript.gamesStarted +
			"&intro_skipped="					+ globalsScript.introSkipped +
			"&start_button_clicked="			+ globalsScript.startButtonClicked +
			"&shop_button_clicked="				+ globalsScript.shopButtonClicked + 
			"&settings_button_clicked="			+ globalsScript.settingsButtonClicked +
			"&credits_button_clicked="			+ globalsScript.credits_buttonClicked + 
			"&factory_button_clicked="			+ globalsScript.factoryButtonClicked + 
			"&red_purchased="					+ globalsScript.redPurchased +
			"&blue_purchased="					+ globalsScript.bluePurchased + 
			"&white_purchased="					+ globalsScript.whitePurchased + 
			"&tutorial_started="				+ globalsScript.tutorialStarted +
			"&tutorial_stage_one="				+ globalsScript.tutorialStageOne + 
			"&tutorial_stage_two="				+ globalsScript.tutorialStageTwo + 
			"&tutorial_stage_three="			+ globalsScript.tutorialStageThree + 
			"&used_red_tut="					+ globalsScript.usedRedTut + 
			"&used_blue_tut="					+ globalsScript.usedBlueTut + 
			"&used_white_tut="					+ globalsScript.usedWhiteTut + 
			"&tutorial_finished="				+ globalsScript.tutorialFinished + 
			"&runs_started="					+ globalsScript.runsStarted +
			"&red_mana_collected="				+ globalsScript.redManaCollected + 
			"&blue_mana_collected="				+ globalsScript.blueManaCollected + 
			"&white_mana_collected="			+ globalsScript.whiteManaCollected + 
			"&mana_collected="					+ globalsScript.manaCollected +
			"&best_score="						+ globalsScript.bestScoreSql +
			"&jumps="							+ globalsScript.jumps +
			"&used_red_game="					+ globalsScript.usedRedGame + 
			"&used_blue_game="					+ globalsScript.usedBlueGame + 
			"&used_white_game="					+ globalsScript.usedWhiteGame +
			"&seconds_played="					+ globalsScript.secondsPlayed +
			"&hash="							+ hash;
		
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done

		Debug.Log(post_url);
		
		if (hs_post.error != null)
		{
			print("There was an error posting the high score: " + hs_post.error);
		}
	}
	
	
	
	
	/// <summary>
	/// Returns the lowercase hex MD5 digest of the input's UTF-8 bytes.
	/// </summary>
	public string Md5Sum(string strToEncrypt){
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++){
			// Base-16 conversion drops leading zeros, so PadLeft restores two digits per byte,
			// e.g. 10 becomes "a" and then "0a".
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		// Sixteen bytes of two digits already make 32 characters, so this padding leaves the
		// string unchanged.
		return hashString.PadLeft(32, '0');
	}
}
