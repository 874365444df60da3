/*
 * Asks the hosting web page's JavaScript support object, if it exists, to initialise its API and
 * call back OnKongregateAPILoaded on the GameObject named 'KongregateAPI'. The callback then
 * stores the user id, name and token it receives as '|'-separated text.
 */
using UnityEngine;

public class KongregateAPI : MonoBehaviour
{
	private bool isKongregateReady = false;
	private int userId;
	private string username;
	private string gameAuthToken;
	
	void Awake ()
	{
		DontDestroyOnLoad(this);
		Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');};");
	}
	
	void Update ()
	{	
	}
	
	void OnKongregateAPILoaded(string userInfoString)
	{
	    isKongregateReady = true;
	    string[] userInfoParams = userInfoString.Split ("|"[0]);
	    userId = System.Int32.Parse(userInfoParams[0]);
	    username = userInfoParams[1];
	    gameAuthToken = userInfoParams[2];
	}
}
