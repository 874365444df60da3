/*
 * Runs an endless forward runner track. Five 50-unit terrain tiles are recycled from behind the
 * player to the front, and in normal play each recycled tile gets one obstacle whose index range
 * depends on how far along z the player has gone. A coroutine runs every 10 seconds to move a
 * distance milestone marker and to arm short scripted gate sequences at fixed distances;
 * AddObstacle then plays these out instead of making random picks. When the shared Global object
 * has the tutorial on, Update drives a numbered step machine instead: coroutines fade text in and
 * out and advance tutorialStep, Update spawns fixed obstacles and waits for Enter or StartJoy, and
 * OnGUI draws the text for the current step. The tutorial ends by fading an overlay to opaque,
 * recording counters in Global and loading GameScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TerrainScript : MonoBehaviour
{
	/// <summary>
	/// Skin used by OnGUI for the tutorial text. OnGUI changes its label alignment and font size
	/// directly, so those edits land on this shared skin object itself.
	/// </summary>
	public GUISkin mySkin;

	/// <summary>
	/// Terrain tile prefabs. Start weights them through a 100-entry pool, so terrain01, terrain04
	/// and terrain05 fill 30 slots each and terrain02 and terrain03 only 5 each.
	/// </summary>
	public GameObject terrain01;
	public GameObject terrain02;
	public GameObject terrain03;
	public GameObject terrain04;
	public GameObject terrain05;
     
	/// <summary>
	/// Obstacle prefabs. The spawning code picks them by their position in obstaclePool, not by the
	/// number in the field name.
	/// </summary>
	public GameObject obstacle1;
	public GameObject obstacle2;
	public GameObject obstacle3;
	public GameObject obstacle4;
	public GameObject obstacle5;
	public GameObject obstacle6;
	public GameObject obstacle7;
	public GameObject obstacle8;
	public GameObject obstacle9;
	public GameObject obstacle10;
	public GameObject obstacle11;
	public GameObject obstacle12;
	public GameObject obstacle13;
	public GameObject obstacle14;
	public GameObject obstacle15;
	public GameObject obstacle16;
	public GameObject obstacle17;
	public GameObject obstacle18;
	public GameObject obstacle19;
	public GameObject obstacle20;
	public GameObject obstacle21;
	public GameObject obstacle22;
	public GameObject obstacle23;
	public GameObject obstacle24;
	public GameObject obstacle25;
	public GameObject obstacle26;
	public GameObject obstacle27;
	public GameObject obstacle28;
	public GameObject obstacle29;

	/// <summary>
	/// Scene object found by the name "Milestone"; its child "Meter" holds the TextMesh that shows
	/// the distance.
	/// </summary>
	private GameObject milestone;
	
	/// <summary>
	/// Z coordinate of the milestone marker, starting at 1000 and moved in steps of 1000; the same
	/// number is printed on the marker.
	/// </summary>
	private float milestonePosition;

	/// <summary>
	/// Weighted list of terrain prefabs, used only while Start picks the first five tiles and
	/// emptied afterwards.
	/// </summary>
	private List<GameObject> terrainPool; 
	/// <summary>
	/// Live terrain tiles ordered by z from back to front. The recycling in Update relies on index
	/// 0 being the rearmost tile and the last index the frontmost.
	/// </summary>
	private List<GameObject> terrains;
	
	private int lastTerrainNumber;

	/// <summary>
	/// Obstacle prefabs addressed by index 0 to 28. AddObstacle treats fixed index ranges as
	/// groups, and the gates and tutorial use fixed indices, so reordering the Add calls in Start
	/// changes what every caller spawns.
	/// </summary>
	private List<GameObject> obstaclePool;
	/// <summary>
	/// Spawned obstacle instances still alive. They are removed and destroyed once far enough
	/// behind the player, and the tutorial takes an empty list to mean the player has passed its
	/// obstacles.
	/// </summary>
	private List<GameObject> obstacles;

	/// <summary>
	/// True while a gate sequence is pending; AddObstacle then spawns gate obstacles instead of
	/// random ones.
	/// </summary>
	private bool gateTime;
	/// <summary>
	/// Next z the player must pass to arm a gate. MilestoneUpdate walks it through a fixed ladder
	/// from 3000 to 25000.
	/// </summary>
	private float gatePosition;
	/// <summary>
	/// Position within the current gate sequence. The values 0, 1 and 2 select the three gate
	/// spawns, and it is reset to 0 whenever a new gate is armed.
	/// </summary>
	private int gateIndex;

	/// <summary>
	/// Found by the name "Player". Its z drives recycling, culling, spawn bands, milestones and
	/// gates.
	/// </summary>
	private GameObject player;
	
	/// <summary>
	/// Component on the scene object named "Global"; it holds the tutorial flag, the counters and
	/// the mana values read and written here.
	/// </summary>
	private Global globals;
	private GameGUI gameGUI;
	/// <summary>
	/// Tutorial state, starting at 0. Coroutines and Update advance it, and Update and OnGUI branch
	/// on its value.
	/// </summary>
	private int tutorialStep;
	/// <summary>
	/// Alpha that OnGUI applies to the tutorial text; the Step coroutines move it between 0 and 1.
	/// </summary>
	private float textAlpha;
	public Texture overlayTexture;
	/// <summary>
	/// Full-screen GUITexture created in Start. It fades the scene in at the start and out at the
	/// end of the tutorial.
	/// </summary>
	private GameObject overlay;
	/// <summary>
	/// Set by StartScene once the opening fade finishes. Until then, normal play keeps sizing the
	/// overlay to the screen every frame.
	/// </summary>
	private bool started;
	
	/// <summary>
	/// Builds the pools, lays out the first five tiles, caches scene objects and starts the
	/// coroutines. It runs before any Update, so every list and reference that Update, AddObstacle
	/// and OnGUI use is set here.
	/// </summary>
	private void Start()
	{
		terrainPool = new List<GameObject>();
		// Fills 100 slots so a uniform pick from the list acts as a weighted pick: i 0-4 gives
		// terrain02, 5-9 terrain03, 10-39 terrain01, 40-69 terrain04 and 70-99 terrain05, that is
		// 5%, 5%, 30%, 30% and 30%.
		for(int i=0;i<100;i++)
		{
			if(i>=0&&i<5)
			{
				terrainPool.Add(terrain02);
			}
			else if(i>=5&&i<10)
			{
				terrainPool.Add(terrain03);
			}
			else if(i>=10&&i<40)
			{
				terrainPool.Add(terrain01);
			}
			else if(i>=40&&i<70)
			{
				terrainPool.Add(terrain04);
			}
			else if(i>=70)
			{
				terrainPool.Add(terrain05);
			}
		}
		
		terrains = new List<GameObject>();
		// Places five random tiles end to end, 50 units apart at z = -50, 0, 50, 100 and 150, all
		// at the same x so they form one strip.
		for(int i=0;i<5;i++)
		{
			int r = Random.Range(0,terrainPool.Count);
			GameObject t = (GameObject)Instantiate(terrainPool[r],new Vector3(-25.175f,0,-50f+i*50f),Quaternion.identity);
			terrains.Add(t);
		}
		// The pool is no longer needed, because Update reuses these five instances instead of
		// creating new tiles.
		terrainPool.Clear();
		
		// Using Unity's left, top, right, bottom order, links each tile to the tile ahead as its
		// top neighbour and the tile behind as its bottom neighbour, so the terrain system treats
		// the strip as one joined surface.
		terrains[0].GetComponent<Terrain>().SetNeighbors(null,terrains[1].GetComponent<Terrain>(),null,null);
		terrains[1].GetComponent<Terrain>().SetNeighbors(null,terrains[2].GetComponent<Terrain>(),null,terrains[0].GetComponent<Terrain>());
		terrains[2].GetComponent<Terrain>().SetNeighbors(null,terrains[3].GetComponent<Terrain>(),null,terrains[1].GetComponent<Terrain>());
		terrains[3].GetComponent<Terrain>().SetNeighbors(null,terrains[4].GetComponent<Terrain>(),null,terrains[2].GetComponent<Terrain>());
		terrains[4].GetComponent<Terrain>().SetNeighbors(null,null,null,terrains[3].GetComponent<Terrain>());
		
		// The Add order here fixes the indices used elsewhere. AddObstacle reads the groups 0-4,
		// 5-6, 7-9, 10-12, 13-14, 15-18, 19-21, 22, 23-25 and 26-28, while the gates and the
		// tutorial use indices 4, 5, 6, 7 and 28 directly.
		obstaclePool = new List<GameObject>();
		obstaclePool.Add(obstacle3);
		obstaclePool.Add(obstacle5);
		obstaclePool.Add(obstacle6);
		obstaclePool.Add(obstacle15);
		obstaclePool.Add(obstacle16);
		obstaclePool.Add(obstacle1);
		obstaclePool.Add(obstacle2);
		obstaclePool.Add(obstacle13);
		obstaclePool.Add(obstacle19);
		obstaclePool.Add(obstacle21);
		obstaclePool.Add(obstacle17);
		obstaclePool.Add(obstacle7);
		obstaclePool.Add(obstacle10);
		obstaclePool.Add(obstacle11);
		obstaclePool.Add(obstacle12);
		obstaclePool.Add(obstacle8);
		obstaclePool.Add(obstacle9);
		obstaclePool.Add(obstacle4);
		obstaclePool.Add(obstacle18);
		obstaclePool.Add(obstacle22);
		obstaclePool.Add(obstacle26);
		obstaclePool.Add(obstacle28);
		obstaclePool.Add(obstacle20);
		obstaclePool.Add(obstacle24);
		obstaclePool.Add(obstacle25);
		obstaclePool.Add(obstacle27);
		obstaclePool.Add(obstacle23);
		obstaclePool.Add(obstacle29);
		obstaclePool.Add(obstacle14);
		
		obstacles = new List<GameObject>();

		// The first gate is armed once the player passes z 3000.
		gateTime = false;
		gatePosition = 3000f;
		gateIndex = 0;
		
		// The first marker stands at z 1000, and MilestoneChange moves it forward from there.
		milestonePosition = 1000f;
		milestone = GameObject.Find("Milestone");
		milestone.transform.FindChild("Meter").gameObject.GetComponent<TextMesh>().text = "1000m";
		milestone.transform.position = new Vector3(8.5f,2.75f,milestonePosition);
		
		player = GameObject.Find("Player");
		globals = GameObject.Find("Global").GetComponent<Global>();
		gameGUI = GameObject.Find("World").GetComponent<GameGUI>();
		
		// The overlay starts with zero scale and fully transparent grey. Its pixel inset is set to
		// the screen size before each fade that should cover the view.
		overlay = new GameObject("Overlay");
		overlay.AddComponent<GUITexture>();
		overlay.guiTexture.texture = overlayTexture;
		overlay.guiTexture.transform.localScale = new Vector3(0f,0f,0f);
		overlay.guiTexture.color = new Color(0.5f,0.5f,0.5f,0f);
		started = false;
		
		// Each coroutine runs up to its first yield at once, so MilestoneUpdate checks the
		// distances right now and then every 10 seconds.
		StartCoroutine(MilestoneUpdate());
		StartCoroutine(StartScene());
		
		gameGUI.StartFadeText (0f ,1f);
		gameGUI.StartTutorialFadeInGUI();
		
		// Counts either a run start or a tutorial start in Global, based on the same flag that
		// Update uses to choose its branch.
		if(!globals.GetShowTutorial())
		{
			globals.runsStarted++;
		}
		else
		{
			globals.tutorialStarted++;
		}
	}

    /// <summary>
    /// Each frame runs either the tutorial or normal play, chosen by Global's tutorial flag. Both
    /// branches recycle terrain and cull obstacles, but only normal play calls AddObstacle.
    /// </summary>
    private void Update()
    {
		if(globals.GetShowTutorial())
		{
			// Iterates over a copy because tiles are removed from and re-added to the list inside
			// the loop.
			foreach(GameObject terrain in terrains.ToArray())
			{
				// A tile more than 100 units behind the player moves to the front. Example: with
				// tiles at -50 to 150 and the player at z 51, -50 < -49, so that tile is removed,
				// placed at 150 + 50 = 200 and appended.
				if(terrain.transform.position.z<player.transform.position.z-100f)
				{
					// Unlinks the tile before moving it, then relinks only the three tiles whose
					// neighbours changed: the new rear, the new front and the tile just behind the
					// front. Count-3 needs at least three tiles, which the five from Start
					// provide.
					terrain.GetComponent<Terrain>().SetNeighbors(null,null,null,null);
                    terrains.Remove(terrain);
					terrain.transform.position = new Vector3(-25.175f,0f,terrains[terrains.Count-1].transform.position.z+50f);
					terrains.Add(terrain);
					terrains[0].GetComponent<Terrain>().SetNeighbors(null,terrains[1].GetComponent<Terrain>(),null,null);
					terrains[terrains.Count-1].GetComponent<Terrain>().SetNeighbors(null,null,null,terrains[terrains.Count-2].GetComponent<Terrain>());
					terrains[terrains.Count-2].GetComponent<Terrain>().SetNeighbors(null,terrains[terrains.Count-1].GetComponent<Terrain>(),null,terrains[terrains.Count-3].GetComponent<Terrain>());
					// During step 14, every recycled tile brings one copy of obstacle index 4 on
					// the new front tile.
					if(tutorialStep==14)
					{
						GameObject o = (GameObject)Instantiate(obstaclePool[4],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
						o.SetActive(true);
						obstacles.Add(o);
					}
				}
			}
			
			// The step checks below run in order within one frame, so a step set by an earlier
			// block is seen by later blocks in the same frame.
			if(tutorialStep==0)
			{
				StartCoroutine(Step1 ());
			}
			// Waits for Enter, keypad Enter or the StartJoy button. The waiting steps share this
			// test, and it is the coroutine started here that changes tutorialStep after its fade.
			if(tutorialStep==1)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					StartCoroutine(Step2 ());
				}
			}
			if(tutorialStep==2)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					StartCoroutine(Step3 ());
				}
			}
			if(tutorialStep==3)
			{
				// Spawns three obstacles starting at the front tile: index 5 at offsets 0 and 100
				// and index 6 at offset 50.
				for(int i=0;i<3;i++)
				{
					if(i==0 || i==2)
					{
						GameObject o = (GameObject)Instantiate(obstaclePool[5],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z+i*50f),Quaternion.identity);
						o.SetActive(true);
						obstacles.Add(o);
					}
					else
					{
						GameObject o = (GameObject)Instantiate(obstaclePool[6],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z+i*50f),Quaternion.identity);
						o.SetActive(true);
						obstacles.Add(o);
					}
				}
				// Advancing at once makes this spawn happen in a single frame only.
				tutorialStep = 4;
			}
			if(tutorialStep==4)
			{
				// The list empties only after the cull at the end of this branch has removed all
				// three obstacles, which happens once the player is 50 units past the last one.
				// Step4 only fades the text in, so Update sets step 5 itself.
				if(obstacles.Count==0)
				{
					StartCoroutine(Step4 ());
					tutorialStep = 5;
				}
			}
			if(tutorialStep==5)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					StartCoroutine(Step5 ());
				}
			}
			if(tutorialStep==6)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					StartCoroutine(Step6 ());
				}
			}
			if(tutorialStep==7)
			{
				// Spawns a single obstacle, index 7, on the front tile. The step 6 text before it
				// asks the player to jump.
				GameObject o = (GameObject)Instantiate(obstaclePool[7],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
				o.SetActive(true);
				obstacles.Add(o);
				tutorialStep = 8;
			}
			if(tutorialStep==8)
			{
				if(obstacles.Count==0)
				{
					StartCoroutine(Step7 ());
					tutorialStep = 9;
				}
			}
			if(tutorialStep==9)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					StartCoroutine(Step8 ());
				}
			}
			if(tutorialStep==10)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					StartCoroutine(Step9 ());
				}
			}
			if(tutorialStep==11)
			{
				// Calls SetTurboBoost(100, 100, true) on the Player component, then spawns
				// obstacle index 28 on the front tile; the step 10 text before it describes gates
				// and Turbo Power.
				player.GetComponent<Player>().SetTurboBoost(100f,100f,true);
				GameObject o = (GameObject)Instantiate(obstaclePool[28],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
				o.SetActive(true);
				obstacles.Add(o);
				tutorialStep = 12;
			}
			if(tutorialStep==12)
			{
				if(obstacles.Count==0)
				{
					StartCoroutine(Step10 ());
					tutorialStep = 13;
				}
			}
			if(tutorialStep==13)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					StartCoroutine(Step11 ());
				}
			}
			if(tutorialStep==14)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					StartCoroutine(Step12 ());
				}
			}
			if(tutorialStep==15)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("StartJoy"))
				{
					// Final step: stretches the overlay over the screen at z 40 so Step13 can fade
					// it in, calls GameGUI's tutorial fade and starts Step13, which ends the
					// tutorial.
					overlay.transform.position = new Vector3(0f,0f,40f);
				    overlay.guiTexture.pixelInset = new Rect(0f,0f,Screen.width,Screen.height);
					gameGUI.StartTutorialFadeGUI ();
					StartCoroutine(Step13 ());
				}
			}
			
			// Culls obstacles 50 units behind the player, or 200 during step 12. During step 12
			// the list therefore empties, and the step ends, only once the player is 200 units
			// past the gate obstacle.
			foreach(GameObject obstacle in obstacles.ToArray())
			{
				float dist = 50f;
				if(tutorialStep==12)
				{
					dist = 200f;
				}
				if(obstacle.transform.position.z<player.transform.position.z-dist)
				{
					obstacles.Remove(obstacle);
					Destroy(obstacle);
				}
			}
		}
		else
		{
			// Keeps the overlay sized to the full screen while StartScene fades it from opaque to
			// clear.
			if(!started)
			{
				overlay.transform.position = new Vector3(0f,0f,40f);
			    overlay.guiTexture.pixelInset = new Rect(0f,0f,Screen.width,Screen.height);
			}
			foreach(GameObject terrain in terrains.ToArray())
			{
				if(terrain.transform.position.z<player.transform.position.z-100f)
				{
					terrain.GetComponent<Terrain>().SetNeighbors(null,null,null,null);
                    terrains.Remove(terrain);
					terrain.transform.position = new Vector3(-25.175f,0f,terrains[terrains.Count-1].transform.position.z+50f);
					terrains.Add(terrain);
					terrains[0].GetComponent<Terrain>().SetNeighbors(null,terrains[1].GetComponent<Terrain>(),null,null);
					terrains[terrains.Count-1].GetComponent<Terrain>().SetNeighbors(null,null,null,terrains[terrains.Count-2].GetComponent<Terrain>());
					terrains[terrains.Count-2].GetComponent<Terrain>().SetNeighbors(null,terrains[terrains.Count-1].GetComponent<Terrain>(),null,terrains[terrains.Count-3].GetComponent<Terrain>());
					
					// Each recycled tile makes exactly one AddObstacle call, so spawning is paced
					// by distance travelled: one call per 50-unit tile.
					AddObstacle();
				}
			}
			
			foreach(GameObject obstacle in obstacles.ToArray())
			{
				// Normal play keeps obstacles until they are 500 units behind the player, much
				// farther than the tutorial's 50.
				if(obstacle.transform.position.z<player.transform.position.z-500)
				{
					obstacles.Remove(obstacle);
					Destroy(obstacle);
				}
			}
		}
    }

    /// <summary>
    /// Spawns one obstacle at the strip's x and at the front tile's z. With no gate pending, it
    /// rolls r in 0..100 (the int upper bound of Random.Range is exclusive) and maps r to an index
    /// range chosen by the band of the player's z. Farther bands shift r toward later index groups.
    /// Below z 0 no band matches and nothing is spawned. With a gate pending, it plays the gate
    /// sequence instead.
    /// </summary>
    void AddObstacle()
    {
		if(!gateTime)
		{
			// Band 0 to 1000: r 0-29 (30 of 101 values) picks index 0-4, r 30-79 (50 values) picks
			// 5-6, and r 80-100 (21 values) picks 7-9. Example: r = 45 calls Random.Range(5,7),
			// which gives index 5 or 6.
			if(player.transform.position.z>=0f && player.transform.position.z<1000f)
			{
			    GameObject o = null;
				int r = Random.Range(0,101);
			    int i = 0;
			    if(r>=0f && r<30f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=30f && r<80f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=80 && r<101f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				o.SetActive(true);
			    obstacles.Add(o);            
			}
			else if(player.transform.position.z>=1000f && player.transform.position.z<2500f)
			{
			    GameObject o = null;
				int r = Random.Range(0,101);
				int i = 0;
			    if(r>=0f && r<30f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=30f && r<70f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=70 && r<90f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    else if(r>=90 && r<101f)
			    {
				    i = Random.Range(10,13);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
                }
			    o.SetActive(true);
			    obstacles.Add(o);            
		    }
		    else if(player.transform.position.z>2500f && player.transform.position.z<5000f)
		    {
			    // Band 2500 to 5000 spreads r over five groups, up to indices 13-14 for r 80-100.
			    GameObject o = null;
				int r = Random.Range(0,101);
				int i = 0;
			    if(r>=0f && r<20f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=20f && r<40f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=40 && r<60f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    else if(r>=60 && r<80f)
			    {
				    i = Random.Range(10,13);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
                }
				else if(r>=80 && r<101f)
				{
				    i = Random.Range(13,15);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    o.SetActive(true);
			    obstacles.Add(o);            
		    }
		    else if(player.transform.position.z>5000f && player.transform.position.z<7500f)
		    {
			    // Band 5000 to 7500 adds indices 15-18 for r 85-100, and the 0-4 group now needs r
			    // under 15.
			    GameObject o = null;
				int r = Random.Range(0,101);
				int i = 0;
			    if(r>=0f && r<15f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=15f && r<25f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=25 && r<35f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    else if(r>=35 && r<60f)
			    {
				    i = Random.Range(10,13);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
                }
				else if(r>=60 && r<85f)
				{
				    i = Random.Range(13,15);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=85 && r<101f)
				{
				    i = Random.Range(15,19);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    o.SetActive(true);
			    obstacles.Add(o);            
		    }
			else if(player.transform.position.z>7500f && player.transform.position.z<10000f)
		    {
			    // Band 7500 to 10000 adds indices 19-21 for r 90-100, and the 0-4 group now needs
			    // r under 5.
			    GameObject o = null;
				int r = Random.Range(0,101);
				int i = 0;
			    if(r>=0f && r<5f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=5f && r<15f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=15 && r<30f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    else if(r>=30 && r<50f)
			    {
				    i = Random.Range(10,13);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
                }
				else if(r>=50 && r<70f)
				{
				    i = Random.Range(13,15);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=70 && r<90f)
				{
				    i = Random.Range(15,19);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=90 && r<101f)
				{
				    i = Random.Range(19,22);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    o.SetActive(true);
			    obstacles.Add(o);            
		    }
			else if(player.transform.position.z>10000f && player.transform.position.z<15000f)
		    {
			    // Band 10000 to 15000: Random.Range(22,23) can only return 22, so r 80-89 always
			    // gives index 22, while r 90-100 picks 23-25.
			    GameObject o = null;
				int r = Random.Range(0,101);
				int i = 0;
			    if(r>=0f && r<5f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=5f && r<10f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=10 && r<15f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    else if(r>=15 && r<25f)
			    {
				    i = Random.Range(10,13);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
                }
				else if(r>=25 && r<50f)
				{
				    i = Random.Range(13,15);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=50 && r<65f)
				{
				    i = Random.Range(15,19);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=65 && r<80f)
				{
				    i = Random.Range(19,22);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=80 && r<90f)
				{
				    i = Random.Range(22,23);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=90 && r<101f)
				{
				    i = Random.Range(23,26);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    o.SetActive(true);
			    obstacles.Add(o);  
		    }
			else if(player.transform.position.z>15000f && player.transform.position.z<20000f)
		    {
			    // Band 15000 to 20000 adds indices 26-27 for r 90-100; Random.Range(26,28) never
			    // returns 28.
			    GameObject o = null;
				int r = Random.Range(0,101);
				int i = 0;
			    if(r>=0f && r<5f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=5f && r<10f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=10 && r<15f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    else if(r>=15 && r<20f)
			    {
				    i = Random.Range(10,13);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
                }
				else if(r>=20 && r<35f)
				{
				    i = Random.Range(13,15);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=35 && r<50f)
				{
				    i = Random.Range(15,19);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=50 && r<65f)
				{
				    i = Random.Range(19,22);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=65 && r<80f)
				{
				    i = Random.Range(22,23);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=80 && r<90f)
				{
				    i = Random.Range(23,26);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=90 && r<101f)
				{
				    i = Random.Range(26,28);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    o.SetActive(true);
			    obstacles.Add(o);  
		    }
			else if(player.transform.position.z>20000f && player.transform.position.z<25000f)
		    {
			    // Band 20000 to 25000 keeps the same groups but gives index 19 and above to r 40
			    // and up, which is 61 of the 101 values.
			    GameObject o = null;
				int r = Random.Range(0,101);
				int i = 0;
			    if(r>=0f && r<5f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=5f && r<10f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=10 && r<15f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    else if(r>=15 && r<20f)
			    {
				    i = Random.Range(10,13);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
                }
				else if(r>=20 && r<30f)
				{
				    i = Random.Range(13,15);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=30 && r<40f)
				{
				    i = Random.Range(15,19);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=40 && r<55f)
				{
				    i = Random.Range(19,22);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=55 && r<70f)
				{
				    i = Random.Range(22,23);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=70 && r<85f)
				{
				    i = Random.Range(23,26);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=85 && r<101f)
				{
				    i = Random.Range(26,28);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    o.SetActive(true);
			    obstacles.Add(o);  
		    }
		    else if(player.transform.position.z>25000f)
		    {
			    // Beyond 25000 the last group widens to 26-28, so index 28, which the gates and
			    // the tutorial also use, can now come up at random.
			    GameObject o = null;
				int r = Random.Range(0,101);
				int i = 0;
			    if(r>=0f && r<3f)
			    {            
				    i = Random.Range(0,5);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=3f && r<6f)
			    {            
				    i = Random.Range(5,7);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);   
			    }
			    else if(r>=6 && r<10f)
			    {
				    i = Random.Range(7,10);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    else if(r>=10 && r<15f)
			    {
				    i = Random.Range(10,13);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
                }
				else if(r>=15 && r<20f)
				{
				    i = Random.Range(13,15);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=20 && r<30f)
				{
				    i = Random.Range(15,19);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=30 && r<40f)
				{
				    i = Random.Range(19,22);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=40 && r<60f)
				{
				    i = Random.Range(22,23);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=60 && r<80f)
				{
				    i = Random.Range(23,26);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
				else if(r>=80 && r<101f)
				{
				    i = Random.Range(26,29);
				    o = (GameObject)Instantiate(obstaclePool[i],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
			    }
			    o.SetActive(true);
			    obstacles.Add(o);  
		    }
		}
		else
		{
			// Gate sequence over three consecutive calls: index 4, then 28, then 4 again. After
			// the third call gateTime is cleared, so the next call rolls randomly. gateIndex keeps
			// counting until MilestoneUpdate resets it when it arms the next gate.
			if(gateIndex==0)
			{
				GameObject o = (GameObject)Instantiate(obstaclePool[4],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
		        o.SetActive(true);
		        obstacles.Add(o);  
			}
			else if(gateIndex==1)
			{
				GameObject o = (GameObject)Instantiate(obstaclePool[28],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
		        o.SetActive(true);
		        obstacles.Add(o);   
			}
			else if(gateIndex==2)
			{
				GameObject o = (GameObject)Instantiate(obstaclePool[4],new Vector3(-25f,0f,terrains[terrains.Count-1].transform.position.z),Quaternion.identity);
				gateTime = false;
		        o.SetActive(true);
		        obstacles.Add(o);   
			}
			gateIndex++;
		}
    }
	
	/// <summary>
	/// Runs for the object's lifetime. Each pass moves the milestone if it is due and arms at most
	/// one gate, then waits 10 seconds, so both react up to 10 seconds after the player crosses a
	/// distance.
	/// </summary>
	IEnumerator MilestoneUpdate()
	{
		while(true)
		{ 
		    MilestoneChange();
			// Only the branch matching the current gatePosition can fire, and arming it sets the
			// next threshold, stepping 3000, 6000, 9000, 12000, 15000, 18000, 20000, 22000, 24000,
			// 25000. Example: a player at 3100 during a pass sets gateTime, makes gatePosition
			// 6000 and resets gateIndex to 0.
			if(player.transform.position.z>gatePosition && gatePosition==3000f)
			{
				gateTime = true;
				gatePosition = 6000f;
				gateIndex = 0;
			}
			else if(player.transform.position.z>gatePosition && gatePosition==6000f)
			{
				gateTime = true;
				gatePosition = 9000f;
				gateIndex = 0;
			}
			else if(player.transform.position.z>gatePosition && gatePosition==9000f)
			{
				gateTime = true;
				gatePosition = 12000f;
				gateIndex = 0;
			}
			else if(player.transform.position.z>gatePosition && gatePosition==12000f)
			{
				gateTime = true;
				gatePosition = 15000f;
				gateIndex = 0;
			}
			else if(player.transform.position.z>gatePosition && gatePosition==15000f)
			{
				gateTime = true;
				gatePosition = 18000f;
				gateIndex = 0;
			}
			else if(player.transform.position.z>gatePosition && gatePosition==18000f)
			{
				gateTime = true;
				gatePosition = 20000f;
				gateIndex = 0;
			}
			else if(player.transform.position.z>gatePosition && gatePosition==20000f)
			{
				gateTime = true;
				gatePosition = 22000f;
				gateIndex = 0;
			}
			else if(player.transform.position.z>gatePosition && gatePosition==22000f)
			{
				gateTime = true;
				gatePosition = 24000f;
				gateIndex = 0;
			}
			else if(player.transform.position.z>gatePosition && gatePosition==24000f)
			{
				// The ladder ends here: with gatePosition at 25000 no branch matches, so the gate
				// armed past 24000 is the last one.
				gateTime = true;
				gatePosition = 25000f;
				gateIndex = 0;
			}
            yield return new WaitForSeconds(10f);
		}
	}
	
	/// <summary>
	/// Moves the marker 1000 units forward once the player is more than 50 units past it, and
	/// rewrites its text. Example: with the marker at 1000 and the player at 1060, 1000 &lt; 1010,
	/// so it moves to 2000 and shows "2000m". It moves only one step per call, so a player far
	/// ahead catches up over several 10-second passes.
	/// </summary>
	void MilestoneChange()
	{
        if(milestonePosition<player.transform.position.z-50f)
        {
		    milestonePosition += 1000f;
		    milestone.transform.FindChild("Meter").gameObject.GetComponent<TextMesh>().text = "" + milestonePosition + "m";
		    milestone.transform.position = new Vector3(8.5f,2.75f,milestonePosition);
        }
	}
	
	/// <summary>
	/// Fades the tutorial text in: textAlpha rises by 0.05 per frame for about 20 frames and is
	/// then pinned to 1, because the loop exits with the last value just below 1. Only after that
	/// does the step advance to 1.
	/// </summary>
	IEnumerator Step1()
	{
		float t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
		textAlpha = 1f;
		tutorialStep = 1;			
	}
	/// <summary>
	/// Fades the step 1 text out, switches to step 2 while the alpha is 0 so OnGUI swaps the text
	/// unseen, then fades the new text in.
	/// </summary>
	IEnumerator Step2()
	{
		float t = 1f;
		while(t>0f)
		{
			textAlpha = t;
			yield return true;
			t-=0.05f;
		}
		textAlpha = 0f;
		tutorialStep = 2;
		t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
	}
	/// <summary>
	/// Fades out and moves to step 3. OnGUI draws nothing at step 3, and Update spawns the first
	/// obstacles there.
	/// </summary>
	IEnumerator Step3()
	{
		float t = 1f;
		while(t>0f)
		{
			textAlpha = t;
			yield return true;
			t-=0.05f;
		}
		textAlpha = 0f;
		tutorialStep = 3;		
	}
	/// <summary>
	/// Fades in the text for steps 4 and 5; Update has already set the step.
	/// </summary>
	IEnumerator Step4()
	{
		float t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
		textAlpha = 1f;		
	}
	/// <summary>
	/// Counts the first tutorial stage in Global before the fade begins, then moves from step 5 to
	/// 6 with the text swap hidden at alpha 0.
	/// </summary>
	IEnumerator Step5()
	{
		globals.tutorialStageOne++;
		float t = 1f;
		while(t>0f)
		{
			textAlpha = t;
			yield return true;
			t-=0.05f;
		}
		textAlpha = 0f;
		tutorialStep = 6;
		t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
	}
	/// <summary>
	/// Fades out and moves to step 7, where Update spawns obstacle index 7.
	/// </summary>
	IEnumerator Step6()
	{
		float t = 1f;
		while(t>0f)
		{
			textAlpha = t;
			yield return true;
			t-=0.05f;
		}
		textAlpha = 0f;
		tutorialStep = 7;		
	}
	/// <summary>
	/// The same fade-in as Step4, for steps 8 and 9.
	/// </summary>
	IEnumerator Step7()
	{
		float t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
		textAlpha = 1f;		
	}
	/// <summary>
	/// Counts stage two in Global and moves from step 9 to 10, the gate text.
	/// </summary>
	IEnumerator Step8()
	{
		globals.tutorialStageTwo++;
		float t = 1f;
		while(t>0f)
		{
			textAlpha = t;
			yield return true;
			t-=0.05f;
		}
		textAlpha = 0f;
		tutorialStep = 10;
		t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
	}
	/// <summary>
	/// Moves to step 11, where Update gives the turbo boost and spawns obstacle index 28.
	/// </summary>
	IEnumerator Step9()
	{
		float t = 1f;
		while(t>0f)
		{
			textAlpha = t;
			yield return true;
			t-=0.05f;
		}
		textAlpha = 0f;
		tutorialStep = 11;		
	}
	/// <summary>
	/// Fade-in for the text of steps 12 and 13.
	/// </summary>
	IEnumerator Step10()
	{
		float t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
		textAlpha = 1f;		
	}
	/// <summary>
	/// Counts stage three in Global, moves to step 14 and sets each of the three mana values to 1.
	/// Step13 later counts a colour as used when its value has reached 0.
	/// </summary>
	IEnumerator Step11()
	{
		globals.tutorialStageThree++;
		float t = 1f;
		while(t>0f)
		{
			textAlpha = t;
			yield return true;
			t-=0.05f;
		}
		textAlpha = 0f;
		tutorialStep = 14;
		globals.SetRedMana(1);
		globals.SetBlueMana(1);
		globals.SetWhiteMana(1);
		t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
	}
	/// <summary>
	/// Moves from step 14 to 15 with the usual fade out and back in.
	/// </summary>
	IEnumerator Step12()
	{
		float t = 1f;
		while(t>0f)
		{
			textAlpha = t;
			yield return true;
			t-=0.05f;
		}
		textAlpha = 0f;
		tutorialStep = 15;		
		t = 0f;
		while(t<1f)
		{
			textAlpha = t;
			yield return true;
			t+=0.05f;
		}
	}
	/// <summary>
	/// Over about 50 frames (0.02 per frame), raises the overlay alpha while lowering the text
	/// alpha. It then records which mana colours reached 0, counts the finish, turns the tutorial
	/// flag off, restores mana from GameGUI's saved values and loads GameScene. The usage checks
	/// must come before the restore, because restoring overwrites the values they read.
	/// </summary>
	IEnumerator Step13()
	{
        float t = 0f;
		while(t<1f)
		{
			overlay.guiTexture.color = new Color(0.5f,0.5f,0.5f,t);
			textAlpha = 1f-t;
			yield return true;
			t+=0.02f;
		}
		if(globals.GetRedMana()==0)
		{
			globals.usedRedTut++;
		}
		if(globals.GetBlueMana()==0)
		{
			globals.usedBlueTut++;
		}
		if(globals.GetWhiteMana()==0)
		{
			globals.usedWhiteTut++;
		}
		globals.tutorialFinished++;
		globals.SetShowTutorial(false);
		globals.SetRedMana(gameGUI.redPowerSave);
		globals.SetBlueMana(gameGUI.bluePowerSave);
		globals.SetWhiteMana(gameGUI.whitePowerSave);
		Application.LoadLevel("GameScene");
	}
	/// <summary>
	/// Fades the overlay from opaque to clear over about 50 frames, then sets started so Update
	/// stops resizing the overlay.
	/// </summary>
	IEnumerator StartScene()
	{
        float t = 1f;
		while(t>0f)
		{
			overlay.guiTexture.color = new Color(0.5f,0.5f,0.5f,t);
			yield return true;
			t-=0.02f;
		}
		started = true;
	}
	/// <summary>
	/// Draws only in tutorial mode. Each call applies textAlpha through GUI.color and picks the
	/// text by tutorialStep; steps 3, 7 and 11 draw nothing.
	/// </summary>
	void OnGUI()
    {
		if(globals.GetShowTutorial())
		{
        	GUI.skin = mySkin;
        	
        	GUI.color = new Color(1f,1f,1f,textAlpha);
        
        	mySkin.label.alignment = TextAnchor.MiddleCenter;
        
        	// The font size is set before each label because both labels share mySkin.label. The
        	// hint rect starts lower than the title rect by an amount that grows with the title's
        	// line count.
        	if(tutorialStep==0||tutorialStep==1)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"Wellcome to EverRun!\n");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,120f,Screen.width,Screen.height),"(press enter / start)");
        	}
			if(tutorialStep==2)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"Move left (A / Arrow Left / Joy-Axis)\nand Right(D / Arrow Right / Joy-Axis)\nto avoid obstacles\n and collect Mana.");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,180f,Screen.width,Screen.height),"(press enter / start)");
			}
        	if(tutorialStep==4||tutorialStep==5)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"Well done!\n");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,120f,Screen.width,Screen.height),"(press enter / start)");
        	}
            if(tutorialStep==6)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"Sometimes you have to\njump (Space / Joy-1) over obstacles.");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,150f,Screen.width,Screen.height),"(press enter / start)");
        	}
			if(tutorialStep==8||tutorialStep==9)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"Well done!\n");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,120f,Screen.width,Screen.height),"(press enter / start)");
        	}
			if(tutorialStep==10)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"On your way you will have to\n pass through gates.\nStay in the middle and\nuse Turbo Power (W / Arrow Up / Joy-Up / R1 / R2)\nto pass through them.");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,200f,Screen.width,Screen.height),"(press enter / start)");
        	}
			if(tutorialStep==12||tutorialStep==13)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"Well done!\n");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,120f,Screen.width,Screen.height),"(press enter / start)");
        	}
			if(tutorialStep==14)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"You can spend your collected mana\nto buy special items at the shop.\nTurbo Power (NUM-1 / 1 / Joy-2)\nMana Magnet (NUM-2 / 2 / Joy-3)\nInvincibility (NUM-3 / 3 / Joy-4)");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,200f,Screen.width,Screen.height),"(press enter / start)");
        	}
			if(tutorialStep==15)
        	{
        		mySkin.label.fontSize = 20;
        		GUI.Label(new Rect(0f,100f,Screen.width,Screen.height),"Well done!\nYou are ready to start.");
				mySkin.label.fontSize = 15;
			    GUI.Label(new Rect(0f,150f,Screen.width,Screen.height),"(press enter / start)");
        	}
		}
    }
}
