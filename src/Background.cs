/*
 * Keeps two columns of terrain tiles, one on each side at fixed x positions, scrolling endlessly
 * along z as the player moves. Start builds three tiles per column 150 units apart and links them
 * as Unity terrain neighbours. Update moves any tile that has fallen more than 300 units behind
 * the player to the front of its column and relinks the chain. The player object found in Start is
 * read every frame, so Start must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Background : MonoBehaviour {

	public GameObject terrain01;
	public GameObject terrain02;
	public GameObject terrain03;
	public GameObject terrain04;

	/// <summary>
	/// Prefabs per side: index 0 is used for the first and third tile and index 1 for the middle
	/// one, which gives an alternating pattern.
	/// </summary>
	List<GameObject> terrainPoolRight;
	List<GameObject> terrainPoolLeft;
	/// <summary>
	/// Live tiles are ordered from nearest (index 0) to farthest in z; the recycling code relies on
	/// this order and on each list holding three entries.
	/// </summary>
	List<GameObject> terrainsRight;
	List<GameObject> terrainsLeft;
	GameObject player;

	void Start () {
		terrainPoolRight = new List<GameObject>();
		terrainPoolRight.Add(terrain01);
		terrainPoolRight.Add(terrain03);
		terrainPoolLeft = new List<GameObject>();
		terrainPoolLeft.Add(terrain02);
		terrainPoolLeft.Add(terrain04);
	
		terrainsRight = new List<GameObject>();
		for(int i = 0; i < 3; i++)
		{
			GameObject tmp;
			if(i == 0 || i == 2)
			{
				// Tiles land at z = 0, 150 and 300, so they are spaced 150 units apart along the
				// player's path.
				tmp = (GameObject)Instantiate(terrainPoolRight[0],new Vector3(24.825f,2.5f,0f+i*150f), Quaternion.identity);
			} else {
				tmp = (GameObject)Instantiate(terrainPoolRight[1],new Vector3(24.825f,2.5f,0f+i*150f), Quaternion.identity);
			}
			terrainsRight.Add(tmp);
		}
		// SetNeighbors takes left, top, right and bottom; only top and bottom are set, which
		// chains each tile to the one ahead of it and the one behind it in z.
		terrainsRight[0].GetComponent<Terrain>().SetNeighbors(null,terrainsRight[1].GetComponent<Terrain>(),null,null);
		terrainsRight[1].GetComponent<Terrain>().SetNeighbors(null,terrainsRight[2].GetComponent<Terrain>(),null,terrainsRight[0].GetComponent<Terrain>());
		terrainsRight[2].GetComponent<Terrain>().SetNeighbors(null,null,null,terrainsRight[1].GetComponent<Terrain>());
	
		terrainsLeft = new List<GameObject>();
		for(int i = 0; i < 3; i++)
		{
			GameObject tmp;
			if(i == 0 || i == 2)
			{
				tmp = (GameObject)Instantiate(terrainPoolLeft[0],new Vector3(-125.125f,2.5f,0f+i*150f), Quaternion.identity);
			} else {
				tmp = (GameObject)Instantiate(terrainPoolLeft[1],new Vector3(-125.125f,2.5f,0f+i*150f), Quaternion.identity);
			}
			terrainsLeft.Add(tmp);
		}
		terrainsLeft[0].GetComponent<Terrain>().SetNeighbors(null,terrainsLeft[1].GetComponent<Terrain>(),null,null);
		terrainsLeft[1].GetComponent<Terrain>().SetNeighbors(null,terrainsLeft[2].GetComponent<Terrain>(),null,terrainsLeft[0].GetComponent<Terrain>());
		terrainsLeft[2].GetComponent<Terrain>().SetNeighbors(null,null,null,terrainsLeft[1].GetComponent<Terrain>());
	
		player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Iterating over a copy lets the list be modified inside the loop.
		foreach(GameObject t in terrainsRight.ToArray())
		{
			// Example: with the player at z = 450 the threshold is 150, so a tile at z = 0 is
			// moved to the last tile's z + 150, here 300 + 150 = 450.
			if(t.transform.position.z < player.transform.position.z-300.0f)
			{
				// The old links are cleared first so the moved tile does not stay stitched to
				// tiles it no longer touches.
				t.GetComponent<Terrain>().SetNeighbors(null,null,null,null);
				terrainsRight.Remove(t);
				t.transform.position = new Vector3(24.825f,2.5f,terrainsRight[terrainsRight.Count-1].transform.position.z+150.0f);
				terrainsRight.Add(t);
				terrainsRight[0].GetComponent<Terrain>().SetNeighbors(null,terrainsRight[1].GetComponent<Terrain>(),null,null);
				// With three tiles, Count-3 is index 0, so these three calls rebuild the whole
				// chain: the first tile links up, the last links down and the middle links both
				// ways.
				terrainsRight[terrainsRight.Count-1].GetComponent<Terrain>().SetNeighbors(null,null,null,terrainsRight[terrainsRight.Count-2].GetComponent<Terrain>());
				terrainsRight[terrainsRight.Count-2].GetComponent<Terrain>().SetNeighbors(null,terrainsRight[terrainsRight.Count-1].GetComponent<Terrain>(),null,terrainsRight[terrainsRight.Count-3].GetComponent<Terrain>());
			}
		}	
	
		foreach(GameObject t in terrainsLeft.ToArray())
		{
			if(t.transform.position.z < player.transform.position.z-300.0f)
			{
				t.GetComponent<Terrain>().SetNeighbors(null,null,null,null);
				terrainsLeft.Remove(t);
				t.transform.position = new Vector3(-125.125f,2.5f,terrainsLeft[terrainsLeft.Count-1].transform.position.z+150.0f);
				terrainsLeft.Add(t);
				terrainsLeft[0].GetComponent<Terrain>().SetNeighbors(null,terrainsLeft[1].GetComponent<Terrain>(),null,null);
				terrainsLeft[terrainsLeft.Count-1].GetComponent<Terrain>().SetNeighbors(null,null,null,terrainsLeft[terrainsLeft.Count-2].GetComponent<Terrain>());
				terrainsLeft[terrainsLeft.Count-2].GetComponent<Terrain>().SetNeighbors(null,terrainsLeft[terrainsLeft.Count-1].GetComponent<Terrain>(),null,terrainsLeft[terrainsLeft.Count-3].GetComponent<Terrain>());
			}
		}	
	}
}
