/*
 * Runs a main menu screen built from legacy GUITexture objects plus immediate-mode GUI labels,
 * switching between a default page and shop, settings and credits panels through the string
 * menuState. Start reads saved volumes and toggles from the Global component, starts two looping
 * audio sources and creates every GUITexture hidden or zero-sized. Update then positions them each
 * frame, hit-tests the mouse and checks joystick buttons for the current state, and starts
 * coroutines; OnGUI draws the text for the same state, using textAlpha as opacity. A panel change
 * is a coroutine that fades the old controls out, waits 0.1 s, fades the new ones in and only then
 * sets menuState. Volume, tutorial and key-switch changes and shop purchases are written to Global
 * as they happen, and the play action covers the screen before loading the game scene.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Needs a scene object named "Global" that carries a Global component; Start dereferences the
/// result of GameObject.Find directly, so a missing object throws there and no other callback can
/// work, because they all use the fields Start fills.
/// </summary>
public class Menu : MonoBehaviour {
	
	/// <summary>
	/// Music source, created in Start, looping musicClip at 0.8 times musicVolume.
	/// </summary>
	private AudioSource audio1;
	/// <summary>
	/// Second looping source for soundClip at 0.9 times soundVolume; ChangeSoundSlider adjusts it
	/// live.
	/// </summary>
	private AudioSource audio2;
	
	public AudioClip musicClip;
	public AudioClip soundClip;
	
	/// <summary>
	/// OnGUI assigns this skin and edits its label style in place every call, so alignment and font
	/// size are whatever the last label before them set.
	/// </summary>
	public GUISkin skin;
	
	/// <summary>
	/// Each public Texture is paired with a GameObject field that Start creates at runtime and
	/// gives a GUITexture showing that texture.
	/// </summary>
	public Texture playButtonTexture;
	GameObject playButton;
	public Texture shopButtonTexture;
	GameObject shopButton;
	public Texture settingsButtonTexture;
	GameObject settingsButton;
	public Texture moreGamesButtonTexture;
	GameObject moreGamesButton;
	public Texture creditsButtonTexture;
	GameObject creditsButton;
	public Texture homeButtonTexture;
	GameObject homeButton;
	
	public Texture musicSliderTexture;
	GameObject musicSlider;
	public Texture musicSliderButtonTexture;
	GameObject musicSliderButton;
	public Texture soundSliderTexture;
	GameObject soundSlider;
	public Texture soundSliderButtonTexture;
	GameObject soundSliderButton;
	
	public Texture tutorialButtonTexture;
	GameObject tutorialButton;
	public Texture tutorialButtonCheckedTexture;
	GameObject tutorialButtonChecked;
	/// <summary>
	/// The switch toggle has no textures of its own; Start gives it the two tutorial toggle
	/// textures.
	/// </summary>
	GameObject switchButton;
	GameObject switchButtonChecked;
	
	/// <summary>
	/// Close control shared by the shop, settings and credits panels; one hover flag serves all
	/// three.
	/// </summary>
	public Texture smallButtonTexture;
	GameObject smallButton;
	
	public Texture redManaButtonTexture;
	public Texture blueManaButtonTexture;
	public Texture whiteManaButtonTexture;
	public Texture purchaseButtonTexture;
	/// <summary>
	/// Each mana row has three objects: an icon, a purchase control using purchaseButtonTexture,
	/// and a third using smallButtonTexture whose centre matches where OnGUI draws that row's
	/// count.
	/// </summary>
	GameObject redManaButton;
	GameObject redManaPurchaseButton;
	GameObject redManaPurchasedButton;
	GameObject blueManaButton;
	GameObject blueManaPurchaseButton;
	GameObject blueManaPurchasedButton;
	GameObject whiteManaButton;
	GameObject whiteManaPurchaseButton;
	GameObject whiteManaPurchasedButton;
	
	/// <summary>
	/// Dimming panel drawn behind the shop, settings and credits controls; it stays transparent and
	/// disabled until a panel coroutine fades it to 0.35.
	/// </summary>
	public Texture overlayTexture;
	GameObject overlay;
	
	/// <summary>
	/// Each hover flag records whether the pointer was over its control on an earlier frame, so the
	/// darken fade starts once on enter and the restore fade once on leave, instead of a new
	/// coroutine every frame.
	/// </summary>
	bool hoverPlay;
	bool hoverShop;
	bool hoverSettings;
	bool hoverMoreGames;
	bool hoverCredits;
	bool hoverHome;
	
	bool hoverMusic;
	bool hoverSound;
	bool hoverTutorial;
	bool hoverTutorialChecked;
	bool hoverSwitch;
	bool hoverSwitchChecked;
	
	bool hoverSmallButton;
	
	/// <summary>
	/// Alpha multiplier for all OnGUI text; FadeText and FadeSceneOut are the only writers after
	/// Start.
	/// </summary>
	float textAlpha;
	
	/// <summary>
	/// True from a mouse press on the music knob until the mouse is released, even if the pointer
	/// leaves the knob meanwhile.
	/// </summary>
	bool dragMusic;
	/// <summary>
	/// Left edge of the music knob in pixels from screen centre, kept within -105..75 so that it
	/// maps to musicVolume 0..1.
	/// </summary>
	float musicButtonPositionX;
	float musicVolume;
	
	bool dragSound;
	float soundButtonPositionX;
	float soundVolume;
	/// <summary>
	/// Mirrors which tutorial toggle variant is enabled; Update resyncs it from the textures each
	/// settings frame.
	/// </summary>
	bool tutorial;
	bool switched;
	
	/// <summary>
	/// One of "defaultState", "shopState", "settingsState" or "creditsState"; Update and OnGUI
	/// compare it by exact string, so any other value makes both do nothing but layout.
	/// </summary>
	string menuState;
	/// <summary>
	/// Persistent store for volumes, toggles, mana and click counters, read and written throughout.
	/// </summary>
	Global globals;
	
	/// <summary>
	/// Full-screen cover used only by FadeSceneOut.
	/// </summary>
	public Texture overlayTextureTwo;
	GameObject overlayTwo;
	
	/// <summary>
	/// Order matters here: globals must be found before the volumes are read, and the volumes
	/// before the audio sources and knob positions are derived from them.
	/// </summary>
	void Start () {	
		globals = GameObject.Find("Global").GetComponent<Global>();
		musicVolume = globals.GetMusicVolume();
		soundVolume = globals.GetSoundVolume();
		
		// Two sources are added to this same object so music and sound effects can have separate
		// volumes.
		audio1 = transform.gameObject.AddComponent<AudioSource>();
		audio2 = transform.gameObject.AddComponent<AudioSource>();
		// Music is scaled to 80 percent of the stored setting and sound to 90 percent; the slider
		// handlers repeat these factors when the setting changes.
		audio1.volume = 0.8f * musicVolume;
		audio1.loop = true;
		audio1.clip = musicClip;
		audio1.Play();
		audio2.volume = 0.9f * soundVolume;
		audio2.loop = true;
		audio2.clip = soundClip;
		audio2.Play();
		
		// Cached locally because the settings handlers compare these flags with clicks before
		// resyncing them from the textures.
		tutorial = globals.GetShowTutorial();
		switched = globals.GetSwitched();
		
		// Scale zero makes the GUITexture's size come only from its pixelInset, which Update sets
		// every frame; the six main buttons stay enabled, so they are visible and clickable from
		// the first frame.
		playButton = new GameObject("Play Button");
		playButton.AddComponent<GUITexture>();
		playButton.guiTexture.texture = playButtonTexture;
		playButton.transform.localScale = new Vector3(0,0,0);	
		shopButton = new GameObject("Shop Button");
		shopButton.AddComponent<GUITexture>();
		shopButton.guiTexture.texture = shopButtonTexture;
		shopButton.transform.localScale = new Vector3(0,0,0);	
		settingsButton = new GameObject("Settings Button");
		settingsButton.AddComponent<GUITexture>();
		settingsButton.guiTexture.texture = settingsButtonTexture;
		settingsButton.transform.localScale = new Vector3(0,0,0);
		moreGamesButton = new GameObject("More Games Button");
		moreGamesButton.AddComponent<GUITexture>();
		moreGamesButton.guiTexture.texture = moreGamesButtonTexture;
		moreGamesButton.transform.localScale = new Vector3(0,0,0);
		creditsButton = new GameObject("Credits Button");
		creditsButton.AddComponent<GUITexture>();
		creditsButton.guiTexture.texture = creditsButtonTexture;
		creditsButton.transform.localScale = new Vector3(0,0,0);
		homeButton = new GameObject("Home Button");
		homeButton.AddComponent<GUITexture>();
		homeButton.guiTexture.texture = homeButtonTexture;
		homeButton.transform.localScale = new Vector3(0,0,0);
		
		// Panel controls are created disabled, so they neither draw nor pass the enabled checks in
		// Update until a panel coroutine fades them in.
		musicSlider = new GameObject("Music Slider");
		musicSlider.AddComponent<GUITexture>();
		musicSlider.guiTexture.texture = musicSliderTexture;
		musicSlider.transform.localScale = new Vector3(0,0,0);
		musicSlider.guiTexture.enabled = false;
		musicSliderButton = new GameObject("Music Slider Button");
		musicSliderButton.AddComponent<GUITexture>();
		musicSliderButton.guiTexture.texture = musicSliderButtonTexture;
		musicSliderButton.transform.localScale = new Vector3(0,0,0);	
		musicSliderButton.guiTexture.enabled = false;
		soundSlider = new GameObject("Sound Slider");
		soundSlider.AddComponent<GUITexture>();
		soundSlider.guiTexture.texture = soundSliderTexture;
		soundSlider.transform.localScale = new Vector3(0,0,0);
		soundSlider.guiTexture.enabled = false;
		soundSliderButton = new GameObject("Sound Slider Button");
		soundSliderButton.AddComponent<GUITexture>();
		soundSliderButton.guiTexture.texture = soundSliderButtonTexture;
		soundSliderButton.transform.localScale = new Vector3(0,0,0);	
		soundSliderButton.guiTexture.enabled = false;
		
		tutorialButton = new GameObject("Tutorial Button");
		tutorialButton.AddComponent<GUITexture>();
		tutorialButton.guiTexture.texture = tutorialButtonTexture;
		tutorialButton.transform.localScale = new Vector3(0,0,0);	
		tutorialButton.guiTexture.enabled = false;
		tutorialButtonChecked = new GameObject("Tutorial Button Checked");
		tutorialButtonChecked.AddComponent<GUITexture>();
		tutorialButtonChecked.guiTexture.texture = tutorialButtonCheckedTexture;
		tutorialButtonChecked.transform.localScale = new Vector3(0,0,0);	
		tutorialButtonChecked.guiTexture.enabled = false;
		// Same textures as the tutorial toggle; only the names and positions in Update differ.
		switchButton = new GameObject("Switch Button");
		switchButton.AddComponent<GUITexture>();
		switchButton.guiTexture.texture = tutorialButtonTexture;
		switchButton.transform.localScale = new Vector3(0,0,0);	
		switchButton.guiTexture.enabled = false;
		switchButtonChecked = new GameObject("Switch Button Checked");
		switchButtonChecked.AddComponent<GUITexture>();
		switchButtonChecked.guiTexture.texture = tutorialButtonCheckedTexture;
		switchButtonChecked.transform.localScale = new Vector3(0,0,0);	
		switchButtonChecked.guiTexture.enabled = false;
		
		smallButton = new GameObject("Small Button");
		smallButton.AddComponent<GUITexture>();
		smallButton.guiTexture.texture = smallButtonTexture;
		smallButton.transform.localScale = new Vector3(0,0,0);	
		smallButton.guiTexture.enabled = false;
		
		redManaButton = new GameObject("Red Mana Button");
		redManaButton.AddComponent<GUITexture>();
		redManaButton.guiTexture.texture = redManaButtonTexture;
		redManaButton.transform.localScale = new Vector3(0,0,0);	
		redManaButton.guiTexture.enabled = false;
		redManaPurchaseButton = new GameObject("Red Mana P+ Button");
		redManaPurchaseButton.AddComponent<GUITexture>();
		redManaPurchaseButton.guiTexture.texture = purchaseButtonTexture;
		redManaPurchaseButton.transform.localScale = new Vector3(0,0,0);	
		redManaPurchaseButton.guiTexture.enabled = false;
		redManaPurchasedButton = new GameObject("Red Mana P Button");
		redManaPurchasedButton.AddComponent<GUITexture>();
		redManaPurchasedButton.guiTexture.texture = smallButtonTexture;
		redManaPurchasedButton.transform.localScale = new Vector3(0,0,0);	
		redManaPurchasedButton.guiTexture.enabled = false;
		
		blueManaButton = new GameObject("Blue Mana Button");
		blueManaButton.AddComponent<GUITexture>();
		blueManaButton.guiTexture.texture = blueManaButtonTexture;
		blueManaButton.transform.localScale = new Vector3(0,0,0);	
		blueManaButton.guiTexture.enabled = false;
		blueManaPurchaseButton = new GameObject("Blue Mana P+ Button");
		blueManaPurchaseButton.AddComponent<GUITexture>();
		blueManaPurchaseButton.guiTexture.texture = purchaseButtonTexture;
		blueManaPurchaseButton.transform.localScale = new Vector3(0,0,0);	
		blueManaPurchaseButton.guiTexture.enabled = false;
		blueManaPurchasedButton = new GameObject("Blue Mana P Button");
		blueManaPurchasedButton.AddComponent<GUITexture>();
		blueManaPurchasedButton.guiTexture.texture = smallButtonTexture;
		blueManaPurchasedButton.transform.localScale = new Vector3(0,0,0);	
		blueManaPurchasedButton.guiTexture.enabled = false;
		
		whiteManaButton = new GameObject("White Mana Button");
		whiteManaButton.AddComponent<GUITexture>();
		whiteManaButton.guiTexture.texture = whiteManaButtonTexture;
		whiteManaButton.transform.localScale = new Vector3(0,0,0);	
		whiteManaButton.guiTexture.enabled = false;
		whiteManaPurchaseButton = new GameObject("White Mana P+ Button");
		whiteManaPurchaseButton.AddComponent<GUITexture>();
		whiteManaPurchaseButton.guiTexture.texture = purchaseButtonTexture;
		whiteManaPurchaseButton.transform.localScale = new Vector3(0,0,0);	
		whiteManaPurchaseButton.guiTexture.enabled = false;
		whiteManaPurchasedButton = new GameObject("White Mana P Button");
		whiteManaPurchasedButton.AddComponent<GUITexture>();
		whiteManaPurchasedButton.guiTexture.texture = smallButtonTexture;
		whiteManaPurchasedButton.transform.localScale = new Vector3(0,0,0);	
		whiteManaPurchasedButton.guiTexture.enabled = false;
		
		// Starts fully transparent and disabled; panel coroutines fade it between 0 and 0.35.
		overlay = new GameObject("Overlay");
		overlay.AddComponent<GUITexture>();
		overlay.guiTexture.texture = overlayTexture;
		overlay.transform.localScale = new Vector3(0,0,0);
		overlay.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.0f);
		overlay.guiTexture.enabled = false;
		
		hoverPlay = false;
		hoverShop = false;
		hoverSettings = false;
		hoverMoreGames = false;
		hoverCredits = false;
		hoverHome = false;
		
		hoverMusic = false;
		hoverSound = false;
		hoverTutorial = false;
		hoverTutorialChecked = false;
		hoverSwitch = false;
		hoverSwitchChecked = false;
		
		hoverSmallButton = false;
		
		textAlpha = 1.0f;
		
		dragMusic = false;
		// Inverse of the mapping in ChangeMusicSlider: volume 0.5 gives 0.5*180-105 = -15, which
		// centres the 30-pixel knob on the screen centre, and volume 1 gives 75.
		musicButtonPositionX = musicVolume * 180.0f - 105.0f;
		
		dragSound = false;
		soundButtonPositionX = soundVolume * 180.0f - 105.0f;
		
		// The default page is the only one whose buttons are enabled at this point.
		menuState = "defaultState";
		
		// Left enabled with zero alpha; its position and full-screen inset are set only when
		// FadeSceneOut starts.
		overlayTwo = new GameObject("OverlayTwo");
		overlayTwo.AddComponent<GUITexture>();
		overlayTwo.guiTexture.texture = overlayTextureTwo;
		overlayTwo.transform.localScale = new Vector3(0,0,0);
		overlayTwo.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.0f);
	}
	
	/// <summary>
	/// Ramps a GUITexture's color from start to end by 1.5 per second of frame time, yielding once
	/// per frame; fadeAlpha decides whether alpha ramps too or only the grey level.
	/// </summary>
	IEnumerator FadeGUI(GameObject aGameObject, float start, float end, bool fadeAlpha, bool enable) {
		// Applied before the first step, so a fade with enable false stops the texture drawing at
		// once while its color still ramps, and the Update checks ignore it right away.
		aGameObject.guiTexture.enabled = enable;
		
		if(start > end) {
			// Example: 0.5 down to 0 at 1.5 per second takes about 0.33 s. The loop exits once t
			// passes end, so the last color written is the last step still within range, not
			// necessarily end itself.
			for(float t = start; t >= end; t -= Time.deltaTime * 1.5f) {
				// With fadeAlpha false only the grey level moves and alpha is held at 5.0 - 3.5 =
				// 1.5; the hover effects use this path to darken from 0.5 to 0.25 and back.
				if(fadeAlpha)
					aGameObject.guiTexture.color = new Color(t,t,t,t);
				else
					aGameObject.guiTexture.color = new Color(t,t,t,5.0f - 3.5f);
				
			    // Waits one frame between steps so the ramp follows Time.deltaTime.
			    yield return true;				
			}
		}
		else if(end > start) {
			// When start equals end neither branch runs, and the only effect is the enabled
			// assignment above.
			for(float t = start; t <= end; t += Time.deltaTime * 1.5f) {
				if(fadeAlpha)
					aGameObject.guiTexture.color = new Color(t,t,t,t);
				else
					aGameObject.guiTexture.color = new Color(t,t,t,5.0f - 3.5f);
				
			    yield return true;				
			}	
		}
	}
	
	/// <summary>
	/// Ramps textAlpha at 5 per second when fading out (1 to 0 in about 0.2 s) and 3 per second
	/// when fading in (about 0.33 s).
	/// </summary>
	IEnumerator FadeText(float start, float end) {
		if(start > end) {
			for(float t = start; t >= end; t -= Time.deltaTime * 5) {
				textAlpha = t;
				
			    yield return true;				
			}
		}
		else if(end > start) {
			for(float t = start; t <= end; t += Time.deltaTime * 3) {
				textAlpha = t;
				
			    yield return true;				
			}	
		}
	}
	
	/// <summary>
	/// Opens the shop: counts the click in Global, fades out the main buttons and text, fades the
	/// overlay in, then after 0.1 s fades in the nine mana objects and the close button.
	/// </summary>
	IEnumerator ShopClicked() {
		globals.shopButtonClicked++;
		
		// The 0.2 s text fade-out is still running when the fade-in starts after the 0.1 s wait,
		// so both coroutines write textAlpha until the fade-out ends.
		StartCoroutine(FadeText(1.0f, 0.0f));
		StartCoroutine(FadeGUI(playButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(shopButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(settingsButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(moreGamesButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(creditsButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(homeButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(overlay, 0.0f, 0.35f, true, true));
		
		// menuState is set only after this wait, so for about 0.1 s Update still handles
		// default-page input.
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(FadeText(0.0f, 1.0f));
		StartCoroutine(FadeGUI(redManaButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(redManaPurchaseButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(redManaPurchasedButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(blueManaButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(blueManaPurchaseButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(blueManaPurchasedButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(whiteManaButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(whiteManaPurchaseButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(whiteManaPurchasedButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(smallButton, 0.0f, 0.5f, true, true));
		
		// Shop purchase handling in Update begins only from this point.
		menuState = "shopState";
	}
	
	/// <summary>
	/// Reverse of ShopClicked without touching a counter: hides every shop control and the overlay,
	/// then restores the main buttons and returns to the default page.
	/// </summary>
	IEnumerator ShopClosedClicked() {
		StartCoroutine(FadeText(1.0f, 0.0f));
		StartCoroutine(FadeGUI(redManaButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(redManaPurchaseButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(redManaPurchasedButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(blueManaButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(blueManaPurchaseButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(blueManaPurchasedButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(whiteManaButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(whiteManaPurchaseButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(whiteManaPurchasedButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(smallButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(overlay, 0.35f, 0.0f, true, false));

		yield return new WaitForSeconds(0.1f);
	
		StartCoroutine(FadeText(0.0f, 1.0f));
		StartCoroutine(FadeGUI(playButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(shopButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(settingsButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(moreGamesButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(creditsButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(homeButton, 0.0f, 0.5f, true, true));
		
		menuState = "defaultState";
	}
	
	/// <summary>
	/// Opens settings the same way ShopClicked opens the shop, showing both sliders, the toggle
	/// variant that matches each cached flag and the close button.
	/// </summary>
	IEnumerator SettingsClicked() {
		globals.settingsButtonClicked++;
		
		StartCoroutine(FadeText(1.0f, 0.0f));
		StartCoroutine(FadeGUI(playButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(shopButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(settingsButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(moreGamesButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(creditsButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(homeButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(overlay, 0.0f, 0.35f, true, true));
		
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(FadeText(0.0f, 1.0f));
		StartCoroutine(FadeGUI(musicSlider, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(musicSliderButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(soundSlider, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(soundSliderButton, 0.0f, 0.5f, true, true));
		// Only the variant matching the current flag is faded in; the other stays disabled, which
		// is how Update tells the toggle's state.
		if(!tutorial) {
			StartCoroutine(FadeGUI(tutorialButton, 0.0f, 0.5f, true, true));
		}
		else if(tutorial) {
			StartCoroutine(FadeGUI(tutorialButtonChecked, 0.0f, 0.5f, true, true));
		}
		if(!switched) {
			StartCoroutine(FadeGUI(switchButton, 0.0f, 0.5f, true, true));
		}
		else if(switched) {
			StartCoroutine(FadeGUI(switchButtonChecked, 0.0f, 0.5f, true, true));
		}
		StartCoroutine(FadeGUI(smallButton, 0.0f, 0.5f, true, true));
		
		menuState = "settingsState";
	}
	
	/// <summary>
	/// Fades out both variants of each toggle; one that was already disabled only gets enabled set
	/// to false again and a color ramp that is not drawn.
	/// </summary>
	IEnumerator SettingsClosedClicked() {
		StartCoroutine(FadeText(1.0f, 0.0f));
		StartCoroutine(FadeGUI(musicSlider, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(musicSliderButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(soundSlider, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(soundSliderButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(tutorialButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(tutorialButtonChecked, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(switchButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(switchButtonChecked, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(smallButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(overlay, 0.35f, 0.0f, true, false));
		
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(FadeText(0.0f, 1.0f));
		StartCoroutine(FadeGUI(playButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(shopButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(settingsButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(moreGamesButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(creditsButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(homeButton, 0.0f, 0.5f, true, true));
		
		menuState = "defaultState";
	}
	
	/// <summary>
	/// Sends the browser to one fixed address: eight different JavaScript navigation statements run
	/// in turn through Application.ExternalEval, 0.1 s apart, then Application.OpenURL with the
	/// same address; the menu state and counters are left unchanged.
	/// </summary>
	IEnumerator MoreGamesClicked() {
		string redirection = "http://www.studio-portal.example/";
		Application.ExternalEval (
		                          "window.document.location.replace('"+redirection+"');"
		                          );
		yield return new WaitForSeconds(0.1f);
		Application.ExternalEval (
		                          "window.navigate('"+redirection+"');"
		                          );
		yield return new WaitForSeconds(0.1f);
		Application.ExternalEval (
		                          "self.location='"+redirection+"';"
		                          );
		yield return new WaitForSeconds(0.1f);
		Application.ExternalEval (
		                          "top.location='"+redirection+"';"
		                          );
		yield return new WaitForSeconds(0.1f);
		Application.ExternalEval (
		                          "document.location='"+redirection+"';"
		                          );
		yield return new WaitForSeconds(0.1f);
		Application.ExternalEval (
		                         "window.location.href ='"+redirection+"';"
		                        );
		yield return new WaitForSeconds(0.1f);
		Application.ExternalEval (
		                          "window.document.location.href ='"+redirection+"';"
		                          );
		yield return new WaitForSeconds(0.1f);
		Application.ExternalEval (
		                          "document.location.replace('"+redirection+"');"
		                          );
		yield return new WaitForSeconds(0.1f);
		Application.OpenURL("http://www.studio-portal.example/");
		yield return new WaitForSeconds(0.1f);
	}
	
	/// <summary>
	/// Opens the credits panel: counts the click, hides the main buttons, shows the overlay and the
	/// close button, and leaves all the credits content to OnGUI.
	/// </summary>
	IEnumerator CreditsClicked() {
		globals.credits_buttonClicked++;
		
		StartCoroutine(FadeText(1.0f, 0.0f));
		StartCoroutine(FadeGUI(playButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(shopButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(settingsButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(moreGamesButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(creditsButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(homeButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(overlay, 0.0f, 0.35f, true, true));
		
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(FadeText(0.0f, 1.0f));
		StartCoroutine(FadeGUI(smallButton, 0.0f, 0.5f, true, true));
		
		menuState = "creditsState";
	}
	
	/// <summary>
	/// Hides the close button and overlay, then restores the main buttons and the default page.
	/// </summary>
	IEnumerator CreditsClosedClicked() {
		StartCoroutine(FadeText(1.0f, 0.0f));
		StartCoroutine(FadeGUI(smallButton, 0.5f, 0.0f, true, false));
		StartCoroutine(FadeGUI(overlay, 0.35f, 0.0f, true, false));
		
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(FadeText(0.0f, 1.0f));
		StartCoroutine(FadeGUI(playButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(shopButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(settingsButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(moreGamesButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(creditsButton, 0.0f, 0.5f, true, true));
		StartCoroutine(FadeGUI(homeButton, 0.0f, 0.5f, true, true));
		
		menuState = "defaultState";
	}
	
	/// <summary>
	/// Counts the click in Global under factoryButtonClicked and opens a fixed address with
	/// Application.OpenURL; the menu stays on the default page.
	/// </summary>
	IEnumerator HomeClicked() {
		globals.factoryButtonClicked++;
		Application.OpenURL("http://www.studio-portal.example");
		yield return true;
	}
	
	/// <summary>
	/// Moves the music knob under the pointer and derives the volume from its position. Example on
	/// an 800-pixel-wide screen: mouse x 500 gives 500-400-15 = 85, clamped to 75, volume 1.0;
	/// mouse x 310 gives -105, volume 0.
	/// </summary>
	void ChangeMusicSlider() {
		// Once clamped the position is always within range, so this guard passes on every call and
		// the pointer drives the knob; the -15 centres the 30-pixel knob on the pointer.
		if(musicButtonPositionX >= -105 && musicButtonPositionX <= 75)
			musicButtonPositionX = Input.mousePosition.x - Screen.width/2.0f - 15;
		if(musicButtonPositionX < -105)
			musicButtonPositionX = -105;
		if(musicButtonPositionX > 75)
			musicButtonPositionX = 75;
		
		// Maps -105..75 linearly to 0..1, the inverse of the formula in Start.
		musicVolume = (musicButtonPositionX + 15.0f + 90.0f) / 180.0f;
		audio1.volume = 0.8f * musicVolume;
		// Written to Global every frame while dragging, not only on release.
		globals.SetMusicVolume(musicVolume);
	}
	
	/// <summary>
	/// Same mapping as ChangeMusicSlider for the sound knob, scaled by 0.9 onto the sound source.
	/// </summary>
	void ChangeSoundSlider() {
		if(soundButtonPositionX >= -105 && soundButtonPositionX <= 75)
			soundButtonPositionX = Input.mousePosition.x - Screen.width/2.0f - 15;
		if(soundButtonPositionX < -105)
			soundButtonPositionX = -105;
		if(soundButtonPositionX > 75)
			soundButtonPositionX = 75;
		
		soundVolume = (soundButtonPositionX + 15.0f + 90.0f) / 180.0f;
		audio2.volume = 0.9f * soundVolume;
		globals.SetSoundVolume(soundVolume);
	}
	
	/// <summary>
	/// Buys one unit of the named mana type from the shared mana balance: red and blue cost 50,
	/// white 500. Any other string, or a balance below the price, changes nothing and gives no
	/// feedback.
	/// </summary>
	void PurchaseMana(string manaType) {
		if(manaType == "Red") {
			if(globals.GetMana() >= 50) {
				// The balance is reduced before the count is raised; each purchase also bumps a
				// per-type counter in Global.
				globals.SetMana(globals.GetMana() - 50);
				globals.SetRedMana(globals.GetRedMana() + 1);
				globals.redPurchased++;
			}
		}
		else if(manaType == "Blue") {
			if(globals.GetMana() >= 50) {
				globals.SetMana(globals.GetMana() - 50);
				globals.SetBlueMana(globals.GetBlueMana() + 1);
				globals.bluePurchased++;
			}
		}
		else if(manaType == "White") {
			if(globals.GetMana() >= 500) {
				globals.SetMana(globals.GetMana() - 500);
				globals.SetWhiteMana(globals.GetWhiteMana() + 1);
				globals.whitePurchased++;
			}
		}
	}
	
	/// <summary>
	/// Layout runs before input every frame, so hit tests use the current screen size. Positions
	/// are viewport coordinates (0.5, 0.5 is the screen centre and 1, 0 the bottom-right corner)
	/// and pixelInset offsets from there in pixels, y upward; the z value sets draw order among
	/// GUITextures, higher on top.
	/// </summary>
	void Update () {
		playButton.transform.position = new Vector3(0.5f, 0.5f, 50.0f);
		playButton.guiTexture.pixelInset = new Rect(-114.0f, 90.0f, 225.0f, 50.0f);
		
		shopButton.transform.position = new Vector3(0.5f, 0.5f, 50.0f);
		shopButton.guiTexture.pixelInset = new Rect(-114.0f, 20.0f, 225.0f, 50.0f);
		
		settingsButton.transform.position = new Vector3(0.5f, 0.5f, 50.0f);
		settingsButton.guiTexture.pixelInset = new Rect(-114.0f, -50.0f, 225.0f, 50.0f);
		
		moreGamesButton.transform.position = new Vector3(0.5f, 0.5f, 50.0f);
		moreGamesButton.guiTexture.pixelInset = new Rect(-114.0f, -120.0f, 225.0f, 50.0f);
		
		// Credits and home sit in the bottom-right corner, so they stay anchored there on any
		// screen size.
		creditsButton.transform.position = new Vector3(1.0f, 0.0f, 50.0f);
		creditsButton.guiTexture.pixelInset = new Rect(-75.0f, 20.0f, 55.0f, 55.0f);
		
		homeButton.transform.position = new Vector3(1.0f, 0.0f, 50.0f);
		homeButton.guiTexture.pixelInset = new Rect(-140.0f, 20.0f, 55.0f, 55.0f);
		
		musicSlider.transform.position = new Vector3(0.5f, 0.5f, 50.0f);
		musicSlider.guiTexture.pixelInset = new Rect(-108.0f, 80.0f, 216.0f, 18.0f);
		
		// The knob uses z 51 so it draws above its track at z 50; its x comes from the drag state.
		musicSliderButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		musicSliderButton.guiTexture.pixelInset = new Rect(musicButtonPositionX, 62.0f, 30.0f, 54.0f);
		
		soundSlider.transform.position = new Vector3(0.5f, 0.5f, 50.0f);
		soundSlider.guiTexture.pixelInset = new Rect(-108.0f, -20.0f, 216.0f, 18.0f);
		
		soundSliderButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		soundSliderButton.guiTexture.pixelInset = new Rect(soundButtonPositionX, -38.0f, 30.0f, 54.0f);
		
		tutorialButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		tutorialButton.guiTexture.pixelInset = new Rect(-13.0f, -120.0f, 26.0f, 26.0f);
		
		// Each checked variant is a little larger and at z 52, so it draws over the unchecked one
		// in the same spot.
		tutorialButtonChecked.transform.position = new Vector3(0.5f, 0.5f, 52.0f);
		tutorialButtonChecked.guiTexture.pixelInset = new Rect(-13.0f, -121.0f, 30.0f, 30.0f);
		
		switchButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		switchButton.guiTexture.pixelInset = new Rect(-13.0f, -220.0f, 26.0f, 26.0f);
		
		switchButtonChecked.transform.position = new Vector3(0.5f, 0.5f, 52.0f);
		switchButtonChecked.guiTexture.pixelInset = new Rect(-13.0f, -221.0f, 30.0f, 30.0f);
		
		redManaButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		redManaButton.guiTexture.pixelInset = new Rect(-110.0f, 115.0f, 50.0f, 50.0f);
		
		redManaPurchaseButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		redManaPurchaseButton.guiTexture.pixelInset = new Rect(60.0f, 123.0f, 32.0f, 32.0f);
		
		redManaPurchasedButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		redManaPurchasedButton.guiTexture.pixelInset = new Rect(120.0f, 115.0f, 50.0f, 50.0f);
		
		blueManaButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		blueManaButton.guiTexture.pixelInset = new Rect(-110.0f, -5.0f, 50.0f, 50.0f);
		
		blueManaPurchaseButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		blueManaPurchaseButton.guiTexture.pixelInset = new Rect(60.0f, 3.0f, 32.0f, 32.0f);
		
		blueManaPurchasedButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		blueManaPurchasedButton.guiTexture.pixelInset = new Rect(120.0f, -5.0f, 50.0f, 50.0f);
		
		whiteManaButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		whiteManaButton.guiTexture.pixelInset = new Rect(-110.0f, -125.0f, 50.0f, 50.0f);
		
		whiteManaPurchaseButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		whiteManaPurchaseButton.guiTexture.pixelInset = new Rect(60.0f, -118.0f, 32.0f, 32.0f);
		
		whiteManaPurchasedButton.transform.position = new Vector3(0.5f, 0.5f, 51.0f);
		whiteManaPurchasedButton.guiTexture.pixelInset = new Rect(120.0f, -125.0f, 50.0f, 50.0f);
		
		smallButton.transform.position = new Vector3(0.5f, 0.5f, 50.0f);
		smallButton.guiTexture.pixelInset = new Rect(180.0f, -280.0f, 50.0f, 50.0f);
		
		// At z 40 the overlay draws behind every control, and overlayTwo at z 100 covers them all
		// during FadeSceneOut.
		overlay.transform.position = new Vector3(0.5f, 0.5f, 40.0f);
		overlay.guiTexture.pixelInset = new Rect(-500 / 2.0f, -600 / 2.0f, 500, 600);
		
		// Each state block is a plain if, so only the block matching menuState runs; a panel
		// coroutine started here changes menuState only on a later frame.
		if(menuState == "defaultState") {
			// Hover pattern used for most controls: entering while the flag is false starts one
			// darken fade and sets the flag, and leaving while it is true starts one restore fade
			// and clears it, so the fade runs once per crossing.
			if(playButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && playButton.guiTexture.enabled && !hoverPlay){
				hoverPlay = true;
				StartCoroutine(FadeGUI(playButton, 0.5f, 0.25f, false, true));
			}
			else if (!playButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && playButton.guiTexture.enabled && hoverPlay) {
				StartCoroutine(FadeGUI(playButton, 0.25f, 0.5f, false, true));
				hoverPlay = false;
			}
			// Separate from the hover test, so a press starts the action whether or not the hover
			// fade has run; GetMouseButtonDown is true only on the press frame, so each click
			// starts one coroutine.
			if(playButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && playButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(FadeSceneOut());
			}
			
			if(shopButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && shopButton.guiTexture.enabled && !hoverShop){
				hoverShop = true;
				StartCoroutine(FadeGUI(shopButton, 0.5f, 0.25f, false, true));
			}
			else if (!shopButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && shopButton.guiTexture.enabled && hoverShop) {
				StartCoroutine(FadeGUI(shopButton, 0.25f, 0.5f, false, true));
				hoverShop = false;
			}
			if(shopButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && shopButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(ShopClicked());
			}
			
			if(settingsButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && settingsButton.guiTexture.enabled && !hoverSettings){
				hoverSettings = true;
				StartCoroutine(FadeGUI(settingsButton, 0.5f, 0.25f, false, true));
			}
			else if (!settingsButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && settingsButton.guiTexture.enabled && hoverSettings) {
				StartCoroutine(FadeGUI(settingsButton, 0.25f, 0.5f, false, true));
				hoverSettings = false;
			}
			if(settingsButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && settingsButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(SettingsClicked());
			}
			
			if(moreGamesButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && moreGamesButton.guiTexture.enabled && !hoverMoreGames){
				hoverMoreGames = true;
				StartCoroutine(FadeGUI(moreGamesButton, 0.5f, 0.25f, false, true));
			}
			else if (!moreGamesButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && moreGamesButton.guiTexture.enabled && hoverMoreGames) {
				StartCoroutine(FadeGUI(moreGamesButton, 0.25f, 0.5f, false, true));
				hoverMoreGames = false;
			}
			if(moreGamesButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && moreGamesButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(MoreGamesClicked());
			}
			
			if(creditsButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && creditsButton.guiTexture.enabled && !hoverCredits){
				hoverCredits = true;
				StartCoroutine(FadeGUI(creditsButton, 0.5f, 0.25f, false, true));
			}
			else if (!creditsButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && creditsButton.guiTexture.enabled && hoverCredits) {
				StartCoroutine(FadeGUI(creditsButton, 0.25f, 0.5f, false, true));
				hoverCredits = false;
			}
			if(creditsButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && creditsButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(CreditsClicked());
			}
			
			if(homeButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && homeButton.guiTexture.enabled && !hoverHome){
				hoverHome = true;
				StartCoroutine(FadeGUI(homeButton, 0.5f, 0.25f, false, true));
			}
			else if (!homeButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && homeButton.guiTexture.enabled && hoverHome) {
				StartCoroutine(FadeGUI(homeButton, 0.25f, 0.5f, false, true));
				hoverHome = false;
			}
			if(homeButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && homeButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(HomeClicked());
			}
			
			// Joystick shortcuts for play, shop, settings and credits; the shop reuses three of
			// these buttons as purchase keys, but a press is read in only one state because the
			// state changes on a later frame.
			if(Input.GetButtonDown("Fire1Joy"))
				StartCoroutine(FadeSceneOut());
			if(Input.GetButtonDown("Fire2Joy"))
				StartCoroutine(ShopClicked());
			if(Input.GetButtonDown("Fire3Joy"))
				StartCoroutine(SettingsClicked());
			if(Input.GetButtonDown("Turbo2"))
				StartCoroutine(CreditsClicked());
		}
		// The settings block handles both sliders, both toggles and the close button.
		if(menuState == "settingsState") {
			if(musicSliderButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && musicSliderButton.guiTexture.enabled && !hoverMusic){
				hoverMusic = true;
				StartCoroutine(FadeGUI(musicSliderButton, 0.5f, 0.25f, false, true));
			}
			else if (!musicSliderButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && musicSliderButton.guiTexture.enabled && hoverMusic) {
				StartCoroutine(FadeGUI(musicSliderButton, 0.25f, 0.5f, false, true));
				hoverMusic = false;
			}
			// A drag can only begin with a press over the knob, but it continues wherever the
			// pointer moves until the button is released.
			if(musicSliderButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && musicSliderButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				dragMusic = true;
			}
			if(dragMusic) {
				ChangeMusicSlider();
			}
			// Checked after ChangeMusicSlider, so the release frame still applies the final
			// pointer position.
			if(Input.GetMouseButtonUp(0) && dragMusic) {
				dragMusic = false;
			}
			
			if(soundSliderButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && soundSliderButton.guiTexture.enabled && !hoverSound){
				hoverSound = true;
				StartCoroutine(FadeGUI(soundSliderButton, 0.5f, 0.25f, false, true));
			}
			else if (!soundSliderButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && soundSliderButton.guiTexture.enabled && hoverSound) {
				StartCoroutine(FadeGUI(soundSliderButton, 0.25f, 0.5f, false, true));
				hoverSound = false;
			}
			if(soundSliderButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && soundSliderButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				dragSound = true;
			}
			if(dragSound) {
				ChangeSoundSlider();
			}
			if(Input.GetMouseButtonUp(0) && dragSound) {
				dragSound = false;
			}
			
			// The toggles change their grey level directly instead of through FadeGUI, between
			// 0.25 when hovered and 0.5 otherwise.
			if(tutorialButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && tutorialButton.guiTexture.enabled && !hoverTutorial){
				hoverTutorial = true;
				tutorialButton.guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);;
			}
			else if (!tutorialButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && tutorialButton.guiTexture.enabled && hoverTutorial) {
				tutorialButton.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
				hoverTutorial = false;
			}
			// Requiring !tutorial means only the visible unchecked variant reacts; the click swaps
			// which variant is enabled and stores the new value in Global.
			if(tutorialButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && tutorialButton.guiTexture.enabled && !tutorial && Input.GetMouseButtonDown(0)) {
				tutorialButtonChecked.guiTexture.enabled = true;
				tutorialButtonChecked.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
				tutorialButton.guiTexture.enabled = false;
				globals.SetShowTutorial(true);
			}
			
			if(tutorialButtonChecked.guiTexture.HitTest(Input.mousePosition, Camera.main) && tutorialButtonChecked.guiTexture.enabled && !hoverTutorialChecked){
				hoverTutorialChecked = true;
				tutorialButtonChecked.guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);
			}
			else if (!tutorialButtonChecked.guiTexture.HitTest(Input.mousePosition, Camera.main) && tutorialButtonChecked.guiTexture.enabled && hoverTutorialChecked) {
				tutorialButtonChecked.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
				hoverTutorialChecked = false;
			}
			if(tutorialButtonChecked.guiTexture.HitTest(Input.mousePosition, Camera.main) && tutorialButtonChecked.guiTexture.enabled && tutorial && Input.GetMouseButtonDown(0)) {
				tutorialButton.guiTexture.enabled = true;
				tutorialButton.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
				tutorialButtonChecked.guiTexture.enabled = false;
				globals.SetShowTutorial(false);
			}
			// The flag is resynced only after both click checks, so a click that just enabled the
			// checked variant cannot also meet the tutorial condition on that variant in the same
			// frame and switch it back.
			if(tutorialButtonChecked.guiTexture.enabled)
				tutorial = true;
			else if(tutorialButton.guiTexture.enabled)
				tutorial = false;
			
			if(switchButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && switchButton.guiTexture.enabled && !hoverSwitch){
				hoverSwitch = true;
				switchButton.guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);
			}
			else if (!switchButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && switchButton.guiTexture.enabled && hoverSwitch) {
				switchButton.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
				hoverSwitch = false;
			}
			// Same swap logic as the tutorial toggle, stored through SetSwitched.
			if(switchButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && switchButton.guiTexture.enabled && !switched && Input.GetMouseButtonDown(0)) {
				switchButtonChecked.guiTexture.enabled = true;
				switchButtonChecked.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
				switchButton.guiTexture.enabled = false;
				globals.SetSwitched(true);
			}
			
			if(switchButtonChecked.guiTexture.HitTest(Input.mousePosition, Camera.main) && switchButtonChecked.guiTexture.enabled && !hoverSwitchChecked){
				hoverSwitchChecked = true;
				switchButtonChecked.guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);
			}
			else if (!switchButtonChecked.guiTexture.HitTest(Input.mousePosition, Camera.main) && switchButtonChecked.guiTexture.enabled && hoverSwitchChecked) {
				switchButtonChecked.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
				hoverSwitchChecked = false;
			}
			if(switchButtonChecked.guiTexture.HitTest(Input.mousePosition, Camera.main) && switchButtonChecked.guiTexture.enabled && switched && Input.GetMouseButtonDown(0)) {
				switchButton.guiTexture.enabled = true;
				switchButton.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
				switchButtonChecked.guiTexture.enabled = false;
				globals.SetSwitched(false);
			}
			// Same late resync as for the tutorial flag, for the same reason.
			if(switchButtonChecked.guiTexture.enabled)
				switched = true;
			else if(switchButton.guiTexture.enabled)
				switched = false;
			
			// Close control for settings; its hover flag is shared with the shop and credits
			// blocks.
			if(smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && !hoverSmallButton){
				hoverSmallButton = true;
				StartCoroutine(FadeGUI(smallButton, 0.5f, 0.25f, false, true));
			}
			else if (!smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && hoverSmallButton) {
				StartCoroutine(FadeGUI(smallButton, 0.25f, 0.5f, false, true));
				hoverSmallButton = false;
			}
			if(smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(SettingsClosedClicked());
			}
			
			// A joystick button that closes the panel, also used by the shop and credits blocks.
			if(Input.GetButtonDown("Jump2"))
				StartCoroutine(SettingsClosedClicked());
		}
		// Purchase controls have no hover flag: their color is set directly every frame, darker
		// while the pointer is over them.
		if(menuState == "shopState") {
			if(redManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && redManaPurchaseButton.guiTexture.enabled){
				redManaPurchaseButton.guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);
			}
			else if (!redManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && redManaPurchaseButton.guiTexture.enabled) {
				redManaPurchaseButton.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
			}
			// One purchase per press frame; holding the button does not repeat it.
			if(redManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && redManaPurchaseButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				PurchaseMana("Red");
			}
			
			if(blueManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && blueManaPurchaseButton.guiTexture.enabled){
				blueManaPurchaseButton.guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);
			}
			else if (!blueManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && blueManaPurchaseButton.guiTexture.enabled) {
				blueManaPurchaseButton.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
			}
			if(blueManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && blueManaPurchaseButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				PurchaseMana("Blue");
			}
			
			if(whiteManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && whiteManaPurchaseButton.guiTexture.enabled){
				whiteManaPurchaseButton.guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);
			}
			else if (!whiteManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && whiteManaPurchaseButton.guiTexture.enabled) {
				whiteManaPurchaseButton.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);
			}
			if(whiteManaPurchaseButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && whiteManaPurchaseButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				PurchaseMana("White");
			}
			
			// The same joystick buttons that open pages on the default page buy red, blue and
			// white here.
			if(Input.GetButtonDown("Fire1Joy"))
				PurchaseMana("Red");
			if(Input.GetButtonDown("Fire2Joy"))
				PurchaseMana("Blue");
			if(Input.GetButtonDown("Fire3Joy"))
				PurchaseMana("White");
			
			if(smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && !hoverSmallButton){
				hoverSmallButton = true;
				StartCoroutine(FadeGUI(smallButton, 0.5f, 0.25f, false, true));
			}
			else if (!smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && hoverSmallButton) {
				StartCoroutine(FadeGUI(smallButton, 0.25f, 0.5f, false, true));
				hoverSmallButton = false;
			}
			// Closes the shop through ShopClosedClicked, which hides the shop controls before
			// restoring the main buttons.
			if(smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(ShopClosedClicked());
			}
			
			if(Input.GetButtonDown("Jump2"))
				StartCoroutine(ShopClosedClicked());
		}
		// The credits panel has no controls except the close button; its text is drawn in OnGUI.
		if(menuState == "creditsState") {
			if(smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && !hoverSmallButton){
				hoverSmallButton = true;
				StartCoroutine(FadeGUI(smallButton, 0.5f, 0.25f, false, true));
			}
			else if (!smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && hoverSmallButton) {
				StartCoroutine(FadeGUI(smallButton, 0.25f, 0.5f, false, true));
				hoverSmallButton = false;
			}
			if(smallButton.guiTexture.HitTest(Input.mousePosition, Camera.main) && smallButton.guiTexture.enabled && Input.GetMouseButtonDown(0)) {
				StartCoroutine(CreditsClosedClicked());
			}
			
			if(Input.GetButtonDown("Jump2"))
				StartCoroutine(CreditsClosedClicked());
		}
	}
	
	/// <summary>
	/// Counts the start in Global, stretches overlayTwo over the whole screen and raises its alpha
	/// by 0.02 each frame while lowering textAlpha to match, then loads "GameScene". The step is
	/// per frame, not per second, so the fade takes 50 frames whatever the frame rate.
	/// </summary>
	IEnumerator FadeSceneOut() {
		globals.startButtonClicked++;
		// Viewport origin with an inset of the full screen size covers the screen from the
		// bottom-left corner; z 100 draws it above every other GUITexture.
		overlayTwo.transform.position = new Vector3(0.0f, 0.0f, 100.0f);
		overlayTwo.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		// Waits one frame after the layout change before the ramp starts.
		yield return true;
		for(float t = 0; t < 1.0f; t += 0.02f) {
			overlayTwo.guiTexture.color = new Color(0.5f,0.5f,0.5f,t);
			textAlpha = 1.0f - t;
			yield return true;
		}
		
		// Loading the new scene ends this menu and its coroutines; "GameScene" must be in the
		// build for this to work.
		Application.LoadLevel("GameScene");
	}
	
	/// <summary>
	/// Draws this state's text over the GUITextures; each label uses a full-screen rect offset from
	/// the origin, so with MiddleCenter alignment the offset moves the text's centre away from the
	/// screen centre, with y downward.
	/// </summary>
	void OnGUI () {
		GUI.skin = skin;
	
		// Reset at the start of every call because the branches below leave the shared skin with
		// other alignment and size values.
		skin.label.alignment = TextAnchor.MiddleCenter;
		skin.label.fontSize = 24;
		// All labels are drawn white with textAlpha as opacity, so FadeText and FadeSceneOut fade
		// every label at once.
		GUI.color = new Color(1.0f, 1.0f, 1.0f, textAlpha);
		
		if(menuState == "defaultState") {
			// GUI y grows downward while pixelInset y grows upward: the play button spans 90..140
			// above centre, centre 115, so its label is offset -110 - 5 = -115.
			GUI.Label(new Rect(0, -110.0f - 5, Screen.width, Screen.height), "Play");
			GUI.Label(new Rect(0, -40.0f - 5, Screen.width, Screen.height), "Shop");
			GUI.Label(new Rect(0, 24.0f, Screen.width, Screen.height), "Settings");
			GUI.Label(new Rect(0, 100.0f - 5, Screen.width, Screen.height), "More Games");
			
			
			// This alignment stays on the skin until the next call resets it, placing the "?" near
			// the bottom-right corner where the credits button is drawn.
			skin.label.alignment = TextAnchor.LowerRight;
			GUI.Label(new Rect(-40, -25.0f, Screen.width, Screen.height), "?");
		}
		if(menuState == "shopState") {
			skin.label.alignment = TextAnchor.MiddleCenter;
			skin.label.fontSize = 24;
			// The "X" at offset (206, 257) lands near the close button's centre, since its inset
			// (180, -280, 50, 50) centres 205 right of and 255 below the screen centre.
			GUI.Label(new Rect(0, -250.0f, Screen.width, Screen.height), "Shop");
			GUI.Label(new Rect(206, 257, Screen.width, Screen.height), "X");
			
			skin.label.fontSize = 14;
			// Prices shown here must be kept in step with the costs checked in PurchaseMana.
			GUI.Label(new Rect(0, -140.0f, Screen.width, Screen.height), "50");
			GUI.Label(new Rect(0, -20.0f, Screen.width, Screen.height), "50");
			GUI.Label(new Rect(0, 100.0f, Screen.width, Screen.height), "500");
			
			skin.label.fontSize = 14;
			GUI.Label(new Rect(-180, -140.0f, Screen.width, Screen.height), "Turbo Power");
			GUI.Label(new Rect(-180, -20.0f, Screen.width, Screen.height), "Mana Magnet");
			GUI.Label(new Rect(-180, 100.0f, Screen.width, Screen.height), "Invincibility");
			
			// Counts are read from Global on every call and drawn 145 pixels right of centre, over
			// the third object in each mana row.
			GUI.Label(new Rect(145, -140.0f, Screen.width, Screen.height), globals.GetRedMana().ToString());
			GUI.Label(new Rect(145, -20.0f, Screen.width, Screen.height), globals.GetBlueMana().ToString());
			GUI.Label(new Rect(145, 100.0f, Screen.width, Screen.height), globals.GetWhiteMana().ToString());
			
			GUI.Label(new Rect(0, 162, Screen.width, Screen.height), "Mana");
			skin.label.fontSize = 20;
			// Current mana balance, drawn larger than the other shop labels.
			GUI.Label(new Rect(0, 192, Screen.width, Screen.height), globals.GetMana().ToString());
		}
		// Labels for the sliders and toggles; their y offsets sit between the controls that Update
		// positions.
		if(menuState == "settingsState") {
			skin.label.alignment = TextAnchor.MiddleCenter;
			skin.label.fontSize = 24;
			GUI.Label(new Rect(0, -250.0f, Screen.width, Screen.height), "Settings");
			GUI.Label(new Rect(206, 257, Screen.width, Screen.height), "X");
			
			skin.label.fontSize = 14;
			GUI.Label(new Rect(0, -140.0f, Screen.width, Screen.height), "Music Volume");
			GUI.Label(new Rect(0, -40.0f, Screen.width, Screen.height), "Sound Volume");
			GUI.Label(new Rect(0, 60.0f, Screen.width, Screen.height), "Tutorial");
			GUI.Label(new Rect(0, 160.0f, Screen.width, Screen.height), "Switch Turbo/Jump Keys");
		}
		// Static credits text in three columns at x offsets -120, 0 and 120, with font sizes
		// switched between headings and entries; nothing here reacts to input.
		if(menuState == "creditsState") {
			skin.label.alignment = TextAnchor.MiddleCenter;
			skin.label.fontSize = 24;
			GUI.Label(new Rect(0, -250.0f, Screen.width, Screen.height), "Credits");
			GUI.Label(new Rect(206, 257, Screen.width, Screen.height), "X");
			
			skin.label.fontSize = 14;
			GUI.Label(new Rect(0, -140.0f, Screen.width, Screen.height), "A Game By");
			skin.label.fontSize = 10;
			GUI.Label(new Rect(0, -120.0f, Screen.width, Screen.height), "Alex Sample");
			skin.label.fontSize = 14;
			GUI.Label(new Rect(-120, -80.0f, Screen.width, Screen.height), "Graphics");
			skin.label.fontSize = 10;
			GUI.Label(new Rect(-120, -60.0f, Screen.width, Screen.height), "Unity Asset Store - artist01");
			GUI.Label(new Rect(-120, -45.0f, Screen.width, Screen.height), "(Dokebimusa - Ghost Warrior)");
			GUI.Label(new Rect(-120, -30.0f, Screen.width, Screen.height), "OpenGameArt.com - pixelmaker");
			GUI.Label(new Rect(-120, -15.0f, Screen.width, Screen.height), "(RPG GUI construction kit v1.0)");
			GUI.Label(new Rect(-120, 0.0f, Screen.width, Screen.height), "(creativecommons.org/licenses/by/3.0/)");
			GUI.Label(new Rect(-120, 15.0f, Screen.width, Screen.height), "Alex Sample");
			GUI.Label(new Rect(-120, 30.0f, Screen.width, Screen.height), "(RPG GUI construction kit v1.0 with changes)");
			GUI.Label(new Rect(-120, 45.0f, Screen.width, Screen.height), "(creativecommons.org/licenses/by/3.0/)");
			
			skin.label.fontSize = 14;
			GUI.Label(new Rect(120, -80.0f, Screen.width, Screen.height), "Music");
			skin.label.fontSize = 10;
			GUI.Label(new Rect(120, -60.0f, Screen.width, Screen.height), "Jordan Example / composer42");
			GUI.Label(new Rect(120, -45.0f, Screen.width, Screen.height), "(Snowfall)");
			GUI.Label(new Rect(120, -30.0f, Screen.width, Screen.height), "(creativecommons.org/licenses/by/3.0/)");
			GUI.Label(new Rect(120, -15.0f, Screen.width, Screen.height), "http://www.freesfx.co.uk");
			GUI.Label(new Rect(120, 0.0f, Screen.width, Screen.height), "http://www.musician.example");
			GUI.Label(new Rect(120, 15.0f, Screen.width, Screen.height), "(Shenandoah)");
			GUI.Label(new Rect(120, 30.0f, Screen.width, Screen.height), "http://www.freesfx.co.uk");
			GUI.Label(new Rect(120, 45.0f, Screen.width, Screen.height), "http://www.freesfx.co.uk/users/tunesmith");
			GUI.Label(new Rect(120, 60.0f, Screen.width, Screen.height), "(At First)");	
			
			skin.label.fontSize = 14;
			GUI.Label(new Rect(0, 90.0f, Screen.width, Screen.height), "Sounds");
			skin.label.fontSize = 10;
			GUI.Label(new Rect(0, 110.0f, Screen.width, Screen.height), "http://www.freesfx.co.uk");
			GUI.Label(new Rect(0, 125.0f, Screen.width, Screen.height), "http://www.opengameart.org");
			GUI.Label(new Rect(0, 140.0f, Screen.width, Screen.height), "http://www..freesound.org");	
			
			skin.label.alignment = TextAnchor.MiddleCenter;
			skin.label.fontSize = 12;
			// Embedded newlines make this one label span three lines, all centred.
			GUI.Label(new Rect(0, 200.0f, Screen.width, Screen.height), "\"There should always be at least one dream.\nOne dream to fight for. One dream to run for.\nSo I hope you run, ever run.\"");	
			
			skin.label.alignment = TextAnchor.MiddleCenter;
			skin.label.fontSize = 10;
			GUI.Label(new Rect(0, 285.0f, Screen.width, Screen.height), "v1.20");	
		}
	}
}
