/*
 * Keeps settings, best results, mana totals and a set of public usage counters in one component
 * that survives scene loads, so scripts in later scenes can find it by the GameObject name
 * "Global" and share the same values. Awake gives the private settings their defaults once, and
 * Update counts play time every frame. Each get/set pair reads or overwrites its private field
 * with no range check or clamping. The public counters are bumped directly by other scripts, for
 * example by each collected pickup in Mana.cs.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
	private float musicVolume;
	private float soundVolume;
	private bool showTutorial;
	private bool switched;
	private int bestDistance;
	private int bestScore;
	private int mana;
	private int redMana;
	private int blueMana;
	private int whiteMana;
	private float secondsTimer;
 	
	public int randSessionID;
	public int gamesStarted;
	public int introSkipped;
	public int startButtonClicked;
	public int shopButtonClicked;
	public int settingsButtonClicked;
	public int credits_buttonClicked;
	public int factoryButtonClicked;
	public int redPurchased;
	public int bluePurchased;
	public int whitePurchased;
	public int tutorialStarted;
	public int tutorialStageOne;
	public int tutorialStageTwo;
	public int tutorialStageThree;
	public int usedRedTut;
	public int usedBlueTut;
	public int usedWhiteTut;
	public int tutorialFinished;
	public int runsStarted;
	public int redManaCollected;
	public int blueManaCollected;
	public int whiteManaCollected;
	public int manaCollected;
	public int bestScoreSql;
	public int jumps;
	public int usedRedGame;
	public int usedBlueGame;
	public int usedWhiteGame;
	public int secondsPlayed;
 	
 	/// <summary>
 	/// Runs before any Start, so scripts that find this component in their own Start already read
 	/// these defaults; the public counters are not touched here and keep their field default of
 	/// zero.
 	/// </summary>
 	void Awake ()
 	{
 		DontDestroyOnLoad(this);
 		musicVolume = 1.0f;
 		soundVolume = 1.0f;
 		showTutorial = true;
 		switched = false;
 		bestDistance = 0;
 		bestScore = 0;
 		mana = 0;
 		redMana = 0;
 		blueMana = 0;
 		whiteMana = 0;
 	}
 	
 	void Start ()
 	{
 	}

 	void Update ()
 	{
 		// Only switches into full screen: holding F1 while already in full screen does nothing,
 		// and nothing here ever leaves full screen.
 		if(Input.GetKey(KeyCode.F1) && Screen.fullScreen == false) 
 		{
			Screen.fullScreen = true;
		}
		// secondsTimer keeps the fractional total, and secondsPlayed is its truncation, so 12.97 s
		// gives 12.
		secondsTimer += Time.deltaTime;
		secondsPlayed = (int)secondsTimer;
 	}

 	public float GetMusicVolume ()
 	{
 		return musicVolume;
 	}
 	
 	public void SetMusicVolume (float newValue)
 	{
 		musicVolume = newValue;
 	}

 	public float GetSoundVolume ()
 	{
 		return soundVolume;
 	}
 	
 	public void SetSoundVolume (float newValue)
 	{
 		soundVolume = newValue;
 	}
 	
 	public bool GetShowTutorial ()
 	{
 		return showTutorial;
 	}
 	
 	public void SetShowTutorial (bool newValue)
 	{
 		showTutorial = newValue;
 	}
 	
 	public bool GetSwitched ()
 	{
 		return switched;
 	}
 	
 	public void SetSwitched (bool newValue)
 	{
 		switched = newValue;
 	}
 	
 	public int GetBestDistance ()
 	{
 		return bestDistance;
 	}
 	
 	public void SetBestDistance (int newValue)
 	{
 		bestDistance = newValue;
 	}
 	
 	public int GetBestScore ()
 	{
 		return bestScore;
 	}
 	
 	public void SetBestScore (int newValue)
 	{
 		bestScore = newValue;
 	}
 	
 	public int GetMana ()
 	{
 		return mana;
 	}
 	
 	public void SetMana (int newValue)
 	{
 		mana = newValue;
 	}
 	
 	public int GetRedMana ()
 	{
 		return redMana;
 	}
 	
 	public void SetRedMana (int newValue)
 	{
 		redMana = newValue;
 	}
 	
 	public int GetBlueMana ()
 	{
 		return blueMana;
 	}
 	
 	public void SetBlueMana (int newValue)
 	{
 		blueMana = newValue;
 	}
 	
 	public int GetWhiteMana ()
 	{
 		return whiteMana;
 	}
 	
 	public void SetWhiteMana (int newValue)
 	{
 		whiteMana = newValue;
 	}
}
