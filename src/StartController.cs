/*
 * Controls the boot scene. Awake sends the hosting page's address to a highscore server, with an
 * MD5 hash of fixed text, and retries on error. It then queries a second server page about the
 * same host. An empty reply sets gameIsReady, and Update loads "Intro" once 2 s have passed and
 * both "Intro" and "Menu" can be loaded. A non-empty reply is used as a redirect address, and
 * repeated failures redirect to a fixed address instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class StartController : MonoBehaviour {
	
	string gameHost;
	
	string insertURL = "http://highscores.example/highscore-system/highscoreurl.php?";
	string secretKey = "SECRET_KEY_PLACEHOLDER";
	string thorURL;
	
	bool gameIsReady = false;
	bool gameIsLoading = false;
	
	int failedInsertConnections = 0;
	int maxFailedInsertConnections = 5;
	
	int failedCopyrightConnections = 0;
	int maxFailedCopyrightConnections = 5;
	
	float timer = 0.0f;
	bool load = false;

	void Awake () {
		Application.targetFrameRate = 80;
		gameHost = Application.absoluteURL;
		thorURL = "http://highscores.example/highscore-system/highscores.php?game_site=" + WWW.EscapeURL(gameHost);
		StartCoroutine(InsertUrl());
	}

	void Update () {
		timer += Time.deltaTime;
		
		// The load flag makes LoadLevel run only once.
		if(timer > 2.0f && load == false && gameIsReady == true && Application.CanStreamedLevelBeLoaded ("Intro") && Application.CanStreamedLevelBeLoaded ("Menu")){
			load = true;
			Application.LoadLevel("Intro");
		}
	}
	
	IEnumerator InsertUrl () {
		for(;;){
			string hash = Md5Sum("SALT_PLACEHOLDER" + secretKey);
			
			string post_url = insertURL + "sitename=" + WWW.EscapeURL(gameHost) + "&hash=" + hash;
			WWW hs_post = new WWW(post_url);
			
			yield return hs_post;
			
			if(hs_post.error != null){
				print ("There was an error posting the url: " + hs_post.error);
				failedInsertConnections++;
			}

			// The loop ends on success or on the sixth error, when the count exceeds 5. Either way
			// it goes on to the second request.
			if(hs_post.error == null || failedInsertConnections > maxFailedInsertConnections){
				break;
			} else {
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		StartCoroutine(CopyrightProtection());
	}
	
	IEnumerator CopyrightProtection () {

		WWW thor_get = new WWW(thorURL);
		
		for(;;){
			yield return thor_get;
			
			if(thor_get.error != null){	
				failedCopyrightConnections++;
			}
			
			// Falls back to the fixed redirect once more than 5 errors have been counted.
			if(failedCopyrightConnections > maxFailedCopyrightConnections){
				StartCoroutine(StandardRedirect());
				break;
			}
			
			if(thor_get.error == null){
				break;
			} else {
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		// The reply is read only after the loop, so it is used just when fewer than 5 errors were
		// counted.
		if(failedCopyrightConnections < maxFailedCopyrightConnections && thor_get.text != String.Empty){
			string redirectURL = thor_get.text;
			StartCoroutine(Redirect(redirectURL));
		}
		
		if(failedCopyrightConnections < maxFailedCopyrightConnections && thor_get.text == String.Empty){
			gameIsReady = true;
		}
		
		yield return true;
	}
	
	IEnumerator Redirect (string redirection) {
		
		Application.OpenURL(redirection);
		yield return new WaitForSeconds(0.1f);
		
		// Makes the address fit inside a single-quoted JavaScript string. Backslashes are doubled
		// first so the ones added before quotes are not doubled again, e.g. a'b becomes a\'b. Line
		// breaks are dropped.
		redirection = redirection.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "").Replace("\n", "");
		
		// Several browser redirect forms are tried 0.1 s apart; a later form does anything only if
		// the page is still loaded.
		Application.ExternalEval(
		    "document.location.replace('" + redirection + "');"
		);
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval(
		    "window.document.location.replace('" + redirection + "');"
		);
		yield return new WaitForSeconds(0.1f);
	
		Application.ExternalEval(
		    "window.navigate('" + redirection + "');"
		);
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("self.location='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("top.location='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("document.location='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("window.location.href ='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("window.document.location.href ='" + redirection + "';");
		yield return true;
	}
	
	IEnumerator StandardRedirect () {
		
		Application.OpenURL("http://www.gamestudio.example/");
		yield return new WaitForSeconds(0.1f);
		
		string redirection = "http://www.gamestudio.example/";
		
		Application.ExternalEval(
		    "window.document.location.replace('" + redirection + "');"
		);
		yield return new WaitForSeconds(0.1f);
	
		Application.ExternalEval(
		    "window.navigate('" + redirection + "');"
		);
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("self.location='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("top.location='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("document.location='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("window.location.href ='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval("window.document.location.href ='" + redirection + "';");
		yield return new WaitForSeconds(0.1f);
		
		Application.ExternalEval(
		    "document.location.replace('" + redirection + "');"
		);
		
		yield return true;
	}
	
	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each of the 16 bytes as two lowercase hex digits.
	/// For example 0x0a gives "a", padded to "0a", and the result is 32 characters long.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
 
		string hashString = "";
 
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
 
		return hashString.PadLeft(32, '0');
	}
	

	
}
