/*
 * Draws the loading screen: a logo texture centred by pixel inset, a caption, and the load
 * progress of the Menu scene as a percentage.
 */
using UnityEngine;

public class Logo : MonoBehaviour 
{
	public GUISkin skin;
	public Texture logoTexture;
	private GameObject logo;	
	
	void Start ()
	{	
		logo = new GameObject ("Play Button");
    	logo.AddComponent<GUITexture>();
    	logo.guiTexture.texture = logoTexture;
    	logo.transform.localScale = new Vector3(0, 0, 0);
	}
	
	void Update ()
	{
		logo.transform.position = new Vector3(0.5f, 0.5f, 1);
		logo.guiTexture.pixelInset = new Rect (22, 56, 86, 55);
	}
	
	void OnGUI()
	{
		// Scales the caption shift with screen width against a 960-pixel reference, so a screen
		// 1920 pixels wide gives -700.
		float xOffset = -350.0f * ( Screen.width / 960.0f );
		GUI.skin = skin;
		GUI.color = new Color(255, 255, 255, 0.85f);
		skin.label.alignment = TextAnchor.MiddleRight;
		skin.label.fontSize = 50;
		GUI.Label(new Rect((int)xOffset, 10, Screen.width, Screen.height), "BLUE HERON \n STUDIOS");	
		skin.label.alignment = TextAnchor.MiddleCenter;
		skin.label.fontSize = 25;
		GUI.Label(new Rect(0 , 200, Screen.width, Screen.height), "loading");	
		// Stream progress runs from 0 to 1 and is truncated, so 0.456 shows as 45%.
		GUI.Label(new Rect(0 , 230, Screen.width, Screen.height), ""+(int)(Application.GetStreamProgressForLevel("Menu") * 100)+"%");
	}
}
