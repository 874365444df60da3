/*
 * Runs the in-game HUD and the end-of-run screen. Start builds a GUITexture object for each image
 * label, with the end-screen labels hidden. It saves the red, blue and white mana from Global,
 * zeroing them while the tutorial flag is set, starts looping music and starts the CheckScore
 * poll. Update places the labels each frame and handles pause; once showScore is true it also
 * handles hover fades and the mouse, key and joypad input that loads a scene, restoring the saved
 * mana first during the tutorial. OnGUI draws the numbers and captions with the alpha that
 * FadeText drives. StartSteps begins the game-over sequence, and GameOverSteps switches the HUD to
 * the end screen after two seconds.
 */
using System.Collections;
using UnityEngine;

public class GameGUI : MonoBehaviour
{
    public GUISkin mySkin;
    public Texture scoreLabelTexture;
    private GameObject scoreLabel;
    public Texture manaLabelTexture;
    private GameObject manaLabel;
    public Texture redManaTexture;
    private GameObject redMana;
    public Texture blueManaTexture;
    private GameObject blueMana;
    public Texture whiteManaTexture;
    private GameObject whiteMana;
    public Texture turboLabelTexture;
    public Texture turboLabelFillTexture;
    public Texture turboLabelBgTexture;
    public Texture finalScoreLabelTexture;
    private GameObject finalScoreLabel;
    public Texture restartLabelTexture;
    private GameObject restartLabel;
    public Texture menuLabelTexture;
    private GameObject menuLabel;
    public Texture startGameLabelTexture;
    private GameObject startGameLabel;
    public Texture resumeLabelTexture;
    private GameObject resumeLabel;
    private bool hoverMenu;
    private bool hoverRestart;
    private bool hoverStartGame;

    /// <summary>
    /// Alpha used for GUI.color in OnGUI, so all drawn text fades together; only FadeText changes
    /// it.
    /// </summary>
    private float textAlpha;
    /// <summary>
    /// Current gauge value in the units of Player.GetTurboBoost; turboFillValue is its width in
    /// pixels, 2.43 per unit, so 50 gives 121.5 px and 100 gives 243 px.
    /// </summary>
    private float turboFill;
    private float turboFillValue;

    private Global globals;
    private Player player;
    /// <summary>
    /// False during play; GameOverSteps sets it. It switches Update to end-screen input and OnGUI
    /// to end-screen text, and it stops the pause key from working.
    /// </summary>
    private bool showScore;
    private bool newHighscore;
    /// <summary>
    /// Latch so CheckScore plays the sound and starts BlinkScore at most once; nothing in this
    /// class clears it.
    /// </summary>
    private bool showNewHighscore;
    private bool blinkNewHighscore;
    private bool pause;

    /// <summary>
    /// Mana counts read in Start. During the tutorial they are written back to Global before any
    /// end-screen scene load, undoing the zeroing done in Start.
    /// </summary>
    public int redPowerSave;
    public int bluePowerSave;
    public int whitePowerSave;
    /// <summary>
    /// Set by OnGUI while the tutorial end screen is drawn. It keeps the normal score branch from
    /// drawing after StartGame clears the tutorial flag but before the scene changes.
    /// </summary>
    private bool tutorial;

    private AudioSource audio1;

    public AudioClip highscoreClip;
    private AudioSource audio2;
    public AudioClip mainClip;

    // Use this for initialization
    void Start()
    {
        // Create GUI Texture for "SCORE" with script
        scoreLabel = new GameObject("Score Label");
        // Scale zero makes the GUITexture's size come only from the pixelInset that Update sets
        // each frame.
        scoreLabel.AddComponent<GUITexture>();
        scoreLabel.guiTexture.texture = scoreLabelTexture;
        scoreLabel.transform.localScale = new Vector3(0, 0, 0);

        // Create GUI Texture for "MANA" with script
        manaLabel = new GameObject("Mana Label");
        manaLabel.AddComponent<GUITexture>();
        manaLabel.guiTexture.texture = manaLabelTexture;
        manaLabel.transform.localScale = new Vector3(0, 0, 0);

        // Create GUI Texture for "RED MANA" with script
        redMana = new GameObject("Red Mana");
        redMana.AddComponent<GUITexture>();
        redMana.guiTexture.texture = redManaTexture;
        redMana.transform.localScale = new Vector3(0, 0, 0);

        // Create GUI Texture for "BLUE MANA" with script
        blueMana = new GameObject("Blue Mana");
        blueMana.AddComponent<GUITexture>();
        blueMana.guiTexture.texture = blueManaTexture;
        blueMana.transform.localScale = new Vector3(0, 0, 0);

        // Create GUI Texture for "WHITE MANA" with script
        whiteMana = new GameObject("White Mana");
        whiteMana.AddComponent<GUITexture>();
        whiteMana.guiTexture.texture = whiteManaTexture;
        whiteMana.transform.localScale = new Vector3(0, 0, 0);

        // Create GUI Texture for "FINAL SCORE" with script
        finalScoreLabel = new GameObject("Final Score Label");
        finalScoreLabel.AddComponent<GUITexture>();
        finalScoreLabel.guiTexture.texture = finalScoreLabelTexture;
        finalScoreLabel.transform.localScale = new Vector3(0, 0, 0);
        // End-screen labels stay hidden until GameOverSteps enables them.
        finalScoreLabel.guiTexture.enabled = false;

        // Create GUI Texture for "MENU" with script
        menuLabel = new GameObject("Menu Label");
        menuLabel.AddComponent<GUITexture>();
        menuLabel.guiTexture.texture = menuLabelTexture;
        menuLabel.transform.localScale = new Vector3(0, 0, 0);
        menuLabel.guiTexture.enabled = false;

        // Create GUI Texture for "RESTART" with script
        restartLabel = new GameObject("Restart Label");
        restartLabel.AddComponent<GUITexture>();
        restartLabel.guiTexture.texture = restartLabelTexture;
        restartLabel.transform.localScale = new Vector3(0, 0, 0);
        restartLabel.guiTexture.enabled = false;

        // Create GUI Texture for "START GAME" with script
        startGameLabel = new GameObject("Star Game Label");
        startGameLabel.AddComponent<GUITexture>();
        startGameLabel.guiTexture.texture = startGameLabelTexture;
        startGameLabel.transform.localScale = new Vector3(0, 0, 0);
        startGameLabel.guiTexture.enabled = false;

        // Create GUI Texture for "PAUSE" with script
        resumeLabel = new GameObject("Pause Label");
        resumeLabel.AddComponent<GUITexture>();
        resumeLabel.guiTexture.texture = resumeLabelTexture;
        resumeLabel.transform.localScale = new Vector3(0, 0, 0);
        resumeLabel.guiTexture.enabled = false;

        hoverMenu = false;
        hoverRestart = false;
        hoverStartGame = false;

        textAlpha = 1f;
        turboFill = 0;
        turboFillValue = 0;

        // Needs scene objects named "Global" and "Player"; if either is missing, Find returns null
        // and this line throws.
        globals = GameObject.Find("Global").GetComponent<Global>();
        player = GameObject.Find("Player").GetComponent<Player>();
        showScore = false;
        newHighscore = false;
        showNewHighscore = false;
        blinkNewHighscore = false;
        pause = false;

        redPowerSave = globals.GetRedMana();
        bluePowerSave = globals.GetBlueMana();
        whitePowerSave = globals.GetWhiteMana();

        // The tutorial runs with no coloured mana; the values saved above are restored when the
        // end screen leaves.
        if (globals.GetShowTutorial())
        {
            globals.SetRedMana(0);
            globals.SetBlueMana(0);
            globals.SetWhiteMana(0);
        }
        tutorial = false;

        // audio1 plays the one-shot highscore sound; audio2 loops the music at the Global music
        // volume.
        audio1 = transform.gameObject.AddComponent<AudioSource>();
        audio2 = transform.gameObject.AddComponent<AudioSource>();
        audio2.clip = mainClip;
        audio2.loop = true;
        audio2.volume = 1f * globals.GetMusicVolume();
        audio2.Play();

        StartCoroutine(CheckScore());
    }

    // Update is called once per frame
    void Update()
    {
        // With timeScale 0, Time.deltaTime is zero, so every deltaTime-driven fade here stalls
        // until the game resumes.
        if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Keypad0) || Input.GetButtonDown("SelectJoy"))
        {
            if (!showScore)
            {
                pause = !pause;
                if (pause)
                {
                    resumeLabel.guiTexture.enabled = true;
                    Time.timeScale = 0;
                }
                else if (!pause)
                {
                    resumeLabel.guiTexture.enabled = false;
                    Time.timeScale = 1;
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            Screen.SetResolution(1376, 768, true);
        }

        // Positions are viewport coordinates: (1,1) is the top-right corner, (1,0) the
        // bottom-right and (0.5,0.5) the centre. pixelInset offsets from there in pixels, so the
        // score label spans from 166 to 5 px left of the right edge.
        scoreLabel.transform.position = new Vector3(1, 1, 50f);
        scoreLabel.guiTexture.pixelInset = new Rect(-166, -55, 161, 50);

        manaLabel.transform.position = new Vector3(1, 1, 50f);
        manaLabel.guiTexture.pixelInset = new Rect(-139, -105, 134, 50);

        redMana.transform.position = new Vector3(1, 0, 50f);
        redMana.guiTexture.pixelInset = new Rect(-105, 5, 50, 50);

        blueMana.transform.position = new Vector3(1, 0, 50f);
        blueMana.guiTexture.pixelInset = new Rect(-55, 55, 50, 50);

        whiteMana.transform.position = new Vector3(1, 0, 50f);
        whiteMana.guiTexture.pixelInset = new Rect(-55, 5, 50, 50);

        finalScoreLabel.transform.position = new Vector3(0.5f, 0.5f, 55f);
        finalScoreLabel.guiTexture.pixelInset = new Rect(-200, 0, 400, 112);

        menuLabel.transform.position = new Vector3(0.5f, 0.5f, 55f);
        menuLabel.guiTexture.pixelInset = new Rect(12, -80, 136, 55);

        restartLabel.transform.position = new Vector3(0.5f, 0.5f, 55f);
        restartLabel.guiTexture.pixelInset = new Rect(-148, -80, 136, 55);

        startGameLabel.transform.position = new Vector3(0.5f, 0.5f, 55f);
        startGameLabel.guiTexture.pixelInset = new Rect(-68, -150, 136, 55);

        resumeLabel.transform.position = new Vector3(0.5f, 0.5f, 55f);
        resumeLabel.guiTexture.pixelInset = new Rect(-68, 0, 136, 55);

        // End-screen input. Menu, Restart and Start Game each have a hover fade, a mouse click and
        // key or joypad equivalents.
        if (showScore)
        {
            // The hover flag makes each enter or leave start one fade: entering takes RGB from 0.5
            // to 0.25, leaving takes it back, with alpha held at 1.
            if (menuLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && menuLabel.guiTexture.enabled && !hoverMenu)
            {
                hoverMenu = true;
                StartCoroutine(FadeGUIScore(menuLabel, 0.5f, 0.25f));
            }
            else if (!menuLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && menuLabel.guiTexture.enabled && hoverMenu)
            {
                StartCoroutine(FadeGUIScore(menuLabel, 0.25f, 0.5f));
                hoverMenu = false;
            }
            // GetMouseButton is true on every frame the button is held, so holding the button over
            // the label also triggers.
            if (menuLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && menuLabel.guiTexture.enabled && Input.GetMouseButton(0))
            {
                if (globals.GetShowTutorial())
                {
                    globals.SetRedMana(redPowerSave);
                    globals.SetBlueMana(bluePowerSave);
                    globals.SetWhiteMana(whitePowerSave);
                }
                Application.LoadLevel("Menu");
            }
            // Escape or Fire2Joy goes to the menu whether or not the pointer is over the label, as
            // soon as showScore is set, even while the labels are still fading in.
            if (Input.GetButtonDown("Fire2Joy") || Input.GetKeyDown(KeyCode.Escape))
            {
                if (globals.GetShowTutorial())
                {
                    globals.SetRedMana(redPowerSave);
                    globals.SetBlueMana(bluePowerSave);
                    globals.SetWhiteMana(whitePowerSave);
                }
                Application.LoadLevel("Menu");
            }

            if (restartLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && restartLabel.guiTexture.enabled && !hoverRestart)
            {
                hoverRestart = true;
                StartCoroutine(FadeGUIScore(restartLabel, 0.5f, 0.25f));
            }
            else if (!restartLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && restartLabel.guiTexture.enabled && hoverRestart)
            {
                StartCoroutine(FadeGUIScore(restartLabel, 0.25f, 0.5f));
                hoverRestart = false;
            }
            if (restartLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && restartLabel.guiTexture.enabled && Input.GetMouseButton(0))
            {
                if (globals.GetShowTutorial())
                {
                    globals.SetRedMana(redPowerSave);
                    globals.SetBlueMana(bluePowerSave);
                    globals.SetWhiteMana(whitePowerSave);
                }
                Application.LoadLevel("GameScene");
            }
            // Return, keypad Enter or Fire1Joy restarts GameScene, matching the Restart label.
            if (Input.GetButtonDown("Fire1Joy") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                if (globals.GetShowTutorial())
                {
                    globals.SetRedMana(redPowerSave);
                    globals.SetBlueMana(bluePowerSave);
                    globals.SetWhiteMana(whitePowerSave);
                }
                Application.LoadLevel("GameScene");
            }

            // Start Game is enabled only on the tutorial end screen, so otherwise the enabled
            // checks make these hover and click tests fail.
            if (startGameLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && startGameLabel.guiTexture.enabled && !hoverStartGame)
            {
                hoverStartGame = true;
                StartCoroutine(FadeGUIScore(startGameLabel, 0.5f, 0.25f));
            }
            else if (!startGameLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && startGameLabel.guiTexture.enabled && hoverStartGame)
            {
                StartCoroutine(FadeGUIScore(startGameLabel, 0.25f, 0.5f));
                hoverStartGame = false;
            }
            if (startGameLabel.guiTexture.HitTest(Input.mousePosition, Camera.main) && startGameLabel.guiTexture.enabled && Input.GetMouseButton(0))
            {
                if (globals.GetShowTutorial())
                {
                    globals.SetRedMana(redPowerSave);
                    globals.SetBlueMana(bluePowerSave);
                    globals.SetWhiteMana(whitePowerSave);
                }
                // Clearing the tutorial flag makes the reloaded GameScene run as a normal game
                // rather than the tutorial.
                globals.SetShowTutorial(false);
                Application.LoadLevel("GameScene");
            }
            // Unlike the mouse path, this key path has no enabled check, so S or Fire3Joy acts on
            // any end screen.
            if (Input.GetButtonDown("Fire3Joy") || Input.GetKeyDown(KeyCode.S))
            {
                if (globals.GetShowTutorial())
                {
                    globals.SetRedMana(redPowerSave);
                    globals.SetBlueMana(bluePowerSave);
                    globals.SetWhiteMana(whitePowerSave);
                }
                globals.SetShowTutorial(false);
                Application.LoadLevel("GameScene");
            }
        }
    }

    /// <summary>
    /// OnGUI can run several times a frame. It changes the shared mySkin label style, so font size
    /// is reset at the top and each branch sets alignment before drawing.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = mySkin;
        mySkin.label.fontSize = 20;
        GUI.color = new Color(1, 1, 1, textAlpha);

        if (!showScore)
        {
            // Show player score
            mySkin.label.alignment = TextAnchor.UpperRight;
            // A full-screen rect shifted by a negative x, combined with UpperRight alignment, puts
            // the text 21 px from the right edge and 14 px down, beside the score label image.
            GUI.Label(new Rect(-21, 14, Screen.width, Screen.height), player.GetScore().ToString());

            // Show player mana
            GUI.Label(new Rect(-21, 64, Screen.width, Screen.height), player.GetMana().ToString());

            // Bottom-right counters line up over the red, blue and white mana images; the white
            // count is drawn in black.
            mySkin.label.alignment = TextAnchor.LowerRight;
            GUI.color = new Color(1, 1, 1, textAlpha);
            GUI.Label(new Rect(-71, -11, Screen.width, Screen.height), globals.GetRedMana().ToString());
            GUI.Label(new Rect(-21, -61, Screen.width, Screen.height), globals.GetBlueMana().ToString());
            GUI.color = new Color(0, 0, 0, textAlpha);
            GUI.Label(new Rect(-18, -11, Screen.width, Screen.height), globals.GetWhiteMana().ToString());

            // Show turbo gauge
            GUI.color = new Color(1, 1, 1, textAlpha);
            // Background, then fill, then frame: the frame is drawn last so it sits over the fill,
            // whose width is turboFillValue.
            GUI.DrawTexture(new Rect(Screen.width / 2 - turboLabelBgTexture.width / 2, Screen.height - 57, 260, 53), turboLabelBgTexture);
            GUI.DrawTexture(new Rect(Screen.width / 2 - turboLabelFillTexture.width / 2, Screen.height - 45, turboFillValue, 30), turboLabelFillTexture);
            GUI.DrawTexture(new Rect(Screen.width / 2 - turboLabelTexture.width / 2, Screen.height - 57, 260, 53), turboLabelTexture);

            // Show new highscore
            if (blinkNewHighscore)
            {
                mySkin.label.alignment = TextAnchor.MiddleCenter;
                mySkin.label.fontSize = 24;
                GUI.Label(new Rect(0, -240, Screen.width, Screen.height), "NEW HIGHSCORE!");
            }
        }

        // Needs both a dead player and showScore, so nothing is drawn here during the two-second
        // HUD fade-out.
        if (player.GetDead() && showScore)
        {
            // Show player score
            mySkin.label.alignment = TextAnchor.MiddleCenter;
            // During the tutorial the end screen shows "Tutorial" instead of the score, plus
            // captions for the three buttons.
            if (globals.GetShowTutorial())
            {
                tutorial = true;
                GUI.Label(new Rect(0, -70, Screen.width, Screen.height), "Tutorial");

                mySkin.label.fontSize = 12;
                GUI.Label(new Rect(-83, 52, Screen.width, Screen.height), "Restart\nTutorial");
                GUI.Label(new Rect(-3, 122, Screen.width, Screen.height), "Start\nGame");
                mySkin.label.fontSize = 20;
                GUI.Label(new Rect(78, 52, Screen.width, Screen.height), "Menu");
            }
            else if (!tutorial)
            {
                mySkin.label.fontSize = 20;
                GUI.Label(new Rect(0, -70, Screen.width, Screen.height), player.GetScore().ToString());

                // Show menu text
                GUI.Label(new Rect(-83, 52, Screen.width, Screen.height), "Restart");
                GUI.Label(new Rect(78, 52, Screen.width, Screen.height), "Menu");

                // Show new highscore
                if (newHighscore)
                {
                    mySkin.label.fontSize = 12;
                    GUI.Label(new Rect(0, -34, Screen.width, Screen.height), "NEW HIGHSCORE");
                }
            }
        }

        // Show pause text
        if (Time.timeScale == 0)
        {
            mySkin.label.fontSize = 20;
            mySkin.label.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(0, -27, Screen.width, Screen.height), "Pause");
        }
    }

    /// <summary>
    /// Polls once a second of scaled time, so it pauses with the game. A best score of 0 never
    /// triggers the alert, so a first run with no previous best shows none.
    /// </summary>
    private IEnumerator CheckScore()
    {
        while (true)
        {
            if (globals.GetBestScore() > 0 && player.GetScore() > globals.GetBestScore() && !showNewHighscore && !globals.GetShowTutorial())
            {
                audio1.PlayOneShot(highscoreClip, 1f * globals.GetSoundVolume());
                showNewHighscore = true;
                StartCoroutine(BlinkScore());
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// t grows at twice real time, so the loop lasts 3 seconds. The caption shows while (int)t is
    /// even (t in 0–1, 2–3 and 4–5), giving three half-second flashes.
    /// </summary>
    private IEnumerator BlinkScore()
    {
        float t = 0;
        while (t < 6)
        {
            if ((int)t % 2 == 0)
            {
                blinkNewHighscore = true;
            }
            else
            {
                blinkNewHighscore = false;
            }

            yield return true;
            t += Time.deltaTime * 2;
        }
        blinkNewHighscore = false;
    }

    /// <summary>
    /// Public entry to game over. Outside the tutorial it adds the run's mana to Global's total and
    /// compares against the old best before overwriting it. Both cases then run GameOverSteps.
    /// </summary>
    public void StartSteps()
    {
        if (!globals.GetShowTutorial())
        {
            globals.SetMana(globals.GetMana() + player.GetMana());
            if (player.GetScore() > globals.GetBestScore())
            {
                globals.SetBestScore(player.GetScore());
                newHighscore = true;
                for (int a = 0; a < 3; a++)
                {
                    // Application.ExternalCall calls a JavaScript function on the hosting web page
                    // with the new best score, three times in a row.
                    Application.ExternalCall("kongregate.stats.submit", "HighScore", globals.GetBestScore());
                }
            }
            // Copied whether or not the best changed, so it always holds the current best after a
            // non-tutorial run.
            globals.bestScoreSql = globals.GetBestScore();
        }

        StartCoroutine(GameOverSteps());
    }

    /// <summary>
    /// HUD images fade from 0.5 to -0.1 over about 0.4 s, and text alpha falls from 1 to -0.1 over
    /// about 0.22 s. Ending below zero lets the last step reach roughly full transparency.
    /// </summary>
    private IEnumerator GameOverSteps()
    {
        StartCoroutine(FadeGUI(scoreLabel, 0.5f, -0.1f));
        StartCoroutine(FadeGUI(manaLabel, 0.5f, -0.1f));
        StartCoroutine(FadeGUI(redMana, 0.5f, -0.1f));
        StartCoroutine(FadeGUI(blueMana, 0.5f, -0.1f));
        StartCoroutine(FadeGUI(whiteMana, 0.5f, -0.1f));
        StartCoroutine(FadeText(1f, -0.1f));
        // Two seconds of scaled time; the switch to the end screen stalls if the game is paused.
        yield return new WaitForSeconds(2f);
        // Text fades back in, now drawn by the end-screen branch of OnGUI, while the labels go
        // from black to 0.5 RGB at full alpha.
        showScore = true;
        StartCoroutine(FadeText(0f, 1f));
        finalScoreLabel.guiTexture.enabled = true;
        StartCoroutine(FadeGUIScore(finalScoreLabel, 0, 0.5f));
        restartLabel.guiTexture.enabled = true;
        StartCoroutine(FadeGUIScore(restartLabel, 0, 0.5f));
        menuLabel.guiTexture.enabled = true;
        StartCoroutine(FadeGUIScore(menuLabel, 0, 0.5f));
        if (globals.GetShowTutorial())
        {
            startGameLabel.guiTexture.enabled = true;
            StartCoroutine(FadeGUIScore(startGameLabel, 0, 0.5f));
        }

        // Ends this coroutine; the fades it started keep running on their own.
        yield return true;
    }

    public void StartTutorialFadeGUI()
    {
        StartCoroutine(TutorialFadeGUI());
    }

    /// <summary>
    /// Same HUD fade-out as GameOverSteps, but it leaves showScore unset, so no end screen follows.
    /// </summary>
    private IEnumerator TutorialFadeGUI()
    {
        StartCoroutine(FadeGUI(scoreLabel, 0.5f, -0.1f));
        StartCoroutine(FadeGUI(manaLabel, 0.5f, -0.1f));
        StartCoroutine(FadeGUI(redMana, 0.5f, -0.1f));
        StartCoroutine(FadeGUI(blueMana, 0.5f, -0.1f));
        StartCoroutine(FadeGUI(whiteMana, 0.5f, -0.1f));
        StartCoroutine(FadeText(1f, -0.1f));

        yield return true;
    }

    public void StartTutorialFadeInGUI()
    {
        StartCoroutine(TutorialFadeInGUI());
    }

    /// <summary>
    /// Reverse of TutorialFadeGUI: HUD images go from 0 to 0.5 and text alpha from 0 to 1.
    /// </summary>
    private IEnumerator TutorialFadeInGUI()
    {
        StartCoroutine(FadeGUI(scoreLabel, 0f, 0.5f));
        StartCoroutine(FadeGUI(manaLabel, 0f, 0.5f));
        StartCoroutine(FadeGUI(redMana, 0f, 0.5f));
        StartCoroutine(FadeGUI(blueMana, 0f, 0.5f));
        StartCoroutine(FadeGUI(whiteMana, 0f, 0.5f));
        StartCoroutine(FadeText(0, 1f));

        yield return true;
    }

    /// <summary>
    /// Steps f by 1.5 per second and writes it to both RGB and alpha. The last value written is the
    /// last step still within the range, not end exactly. If start equals end, it does nothing.
    /// </summary>
    private IEnumerator FadeGUI(GameObject aGameObject, float start, float end)
    {
        if (start > end)
        {
            for (float f = start; f >= end; f -= Time.deltaTime * 1.5f)
            {
                aGameObject.guiTexture.color = new Color(f, f, f, f);
                yield return true;
            }
        }
        else if (end > start)
        {
            for (float f = start; f <= end; f += Time.deltaTime * 1.5f)
            {
                aGameObject.guiTexture.color = new Color(f, f, f, f);
                yield return true;
            }
        }
    }

    /// <summary>
    /// Like FadeGUI but keeps alpha at 1, so only brightness changes; 0 to 0.5 takes about 0.33 s.
    /// </summary>
    private IEnumerator FadeGUIScore(GameObject aGameObject, float start, float end)
    {
        if (start > end)
        {
            for (float f = start; f >= end; f -= Time.deltaTime * 1.5f)
            {
                aGameObject.guiTexture.color = new Color(f, f, f, 1f);
                yield return true;
            }
        }
        else if (end > start)
        {
            for (float f = start; f <= end; f += Time.deltaTime * 1.5f)
            {
                aGameObject.guiTexture.color = new Color(f, f, f, 1f);
                yield return true;
            }
        }
    }

    public void StartFadeText(float start, float end)
    {
        StartCoroutine(FadeText(start, end));
    }

    /// <summary>
    /// Falls at 5 per second but rises at 3, so 1 to -0.1 takes about 0.22 s and 0 to 1 about 0.33
    /// s.
    /// </summary>
    private IEnumerator FadeText(float start, float end)
    {
        if (start > end)
        {
            for (float f = start; f >= end; f -= Time.deltaTime * 5f)
            {
                textAlpha = f;
                yield return true;
            }
        }
        else if (end > start)
        {
            for (float f = start; f <= end; f += Time.deltaTime * 3f)
            {
                textAlpha = f;
                yield return true;
            }
        }
    }

    /// <summary>
    /// With instant set, the gauge jumps to the player's current turbo boost; otherwise
    /// IncDecTurboLabel animates it.
    /// </summary>
    public void StartIncDecTurboLabel(float fillSpeed, bool instant)
    {
        if (!instant)
        {
            StartCoroutine(IncDecTurboLabel(fillSpeed));
        }
        else
        {
            turboFill = player.GetTurboBoost();
            turboFillValue = 243 / 100f * player.GetTurboBoost();
        }
    }

    /// <summary>
    /// The target is re-read from the player on each step, so a moving boost is followed. Filling
    /// runs at fillSpeed per second and draining at twice that: with fillSpeed 50, 20 to 70 takes 1
    /// s and 70 to 20 takes 0.5 s.
    /// </summary>
    private IEnumerator IncDecTurboLabel(float fillSpeed)
    {
        float startValue = turboFill;

        if (player.GetTurboBoost() > startValue)
        {
            for (float f = startValue; f <= player.GetTurboBoost(); f += Time.deltaTime * fillSpeed)
            {
                turboFill = f;
                turboFillValue = 243 / 100f * f;
                yield return true;
            }
        }

        if (player.GetTurboBoost() < startValue)
        {
            for (float f = startValue; f >= player.GetTurboBoost(); f -= Time.deltaTime * fillSpeed * 2f)
            {
                turboFill = f;
                turboFillValue = 243 / 100f * f;
                yield return true;
            }
        }
        
    }

}
