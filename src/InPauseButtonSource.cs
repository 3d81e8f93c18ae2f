/*
 * Drives one button of the pause, settings, quit and rate dialogues, with buttonType choosing what
 * it does. Start and Update set its sprite, and Update rereads the shared mute flags in
 * GameManagerSource every frame. Update also raycasts each touch that begins and calls
 * inPauseSelected when the hit object is this button. That method toggles mute flags, slides in a
 * credits panel, hides menu texts or closes dialogue boards. Scene changes and quitting go through
 * the static showGate, which drops a gate prefab and acts only when its tween ends.
 */
using UnityEngine;
using DigitalRuby.Tween;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InPauseButtonSource : MonoBehaviour {
    public buttonType type;
    public GameObject creditPrefab;
    public GameObject gatePrefab;
    public Sprite[] buttonSprites;
    /// <summary>
    /// Shared by all instances and filled from Camera.main the first time showGate needs it.
    /// </summary>
    public static Camera camera;
    private SpriteRenderer myRenderer;
    /// <summary>
    /// Set when the credits slide-in finishes, after which every later press of this button returns
    /// at once.
    /// </summary>
    private bool isCreditShown;

	// Use this for initialization
	void Start () {
        myRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        setSprite();
    }

    /// <summary>
    /// Maps types to sprites: 0 credit, 1 or 2 music muted or on, 3 quit and mainMenu, 4 restart, 5
    /// or 6 sound muted or on. Any other type keeps its current sprite.
    /// </summary>
    public void setSprite(){
        Sprite theSprite;
        if (type == buttonType.credit){
            theSprite = buttonSprites[0];
        } else if (type == buttonType.music){
            if (GameManagerSource.isMusicMute){
                theSprite = buttonSprites[1];
            } else {
                theSprite = buttonSprites[2];
            }
        } else if (type == buttonType.quit){
            theSprite = buttonSprites[3];
        } else if (type == buttonType.restart){
            theSprite = buttonSprites[4];
        } else if (type == buttonType.sound){
            if (GameManagerSource.isSoundMute){
                theSprite = buttonSprites[5];
            } else {
                theSprite = buttonSprites[6];
            }
        } else if (type == buttonType.mainMenu){
            theSprite = buttonSprites[3];
        } else {
            theSprite = this.myRenderer.sprite;
        }
        myRenderer.sprite = theSprite;
    }

    void inPauseSelected(){
        if (isCreditShown){
            return;
        }
        if (type == buttonType.credit){
            BackButtonSource.hideSettingText("Setting1");
            BackButtonSource.hideSettingText("Setting2");
            BackButtonSource.hideSettingText("Music");
            BackButtonSource.hideSettingText("Sound");
            BackButtonSource.hideSettingText("Credit");
            BackButtonSource.hideSettingText("Restart");

            // The credits panel starts at y 24 and slides down to y 0 over half a second.
            Vector3 from = new Vector3(-0.5f, 24);
            Vector3 to = new Vector3(-0.5f, 0);

            GameObject credits = GameObject.Instantiate(creditPrefab, from, Quaternion.identity); 
            credits.Tween("credit", from, to, 0.5f, TweenScaleFunctions.Linear,  delegate(ITween<Vector3> t)
			{
			   credits.transform.position = t.CurrentValue;
			},
			delegate(ITween<Vector3> t)
			{
				isCreditShown = true;
                // Once the panel arrives, the object named creditsCanvas keeps its x and y but has
                // z set to 0.
                GameObject creditCanvas = GameObject.Find("creditsCanvas");
                if (creditCanvas != null){
                    float xPos = creditCanvas.transform.position.x;
                    float yPos = creditCanvas.transform.position.y;

                    creditCanvas.transform.position = new Vector3(xPos, yPos, 0);
                }
			});
        } else if (type == buttonType.music){
            // Only the flag flips here, and Update shows the new sprite on the next frame.
            GameManagerSource.isMusicMute = !GameManagerSource.isMusicMute;
        } else if (type == buttonType.sound){
            GameManagerSource.isSoundMute = !GameManagerSource.isSoundMute;
        } else if (type == buttonType.restart){
            // Restart and quit also hide the Quit and Stage texts before the gate runs.
            BackButtonSource.hideSettingText("Setting1");
            BackButtonSource.hideSettingText("Setting2");
            BackButtonSource.hideSettingText("Music");
            BackButtonSource.hideSettingText("Sound");
            BackButtonSource.hideSettingText("Credit");
            BackButtonSource.hideSettingText("Restart");
            BackButtonSource.hideSettingText("Quit");
            BackButtonSource.hideSettingText("Stage");
            this.restartLevel();
        } else if (type == buttonType.quit){
            BackButtonSource.hideSettingText("Setting1");
            BackButtonSource.hideSettingText("Setting2");
            BackButtonSource.hideSettingText("Music");
            BackButtonSource.hideSettingText("Sound");
            BackButtonSource.hideSettingText("Credit");
            BackButtonSource.hideSettingText("Restart");
            BackButtonSource.hideSettingText("Quit");
            BackButtonSource.hideSettingText("Stage");
            this.toLevelSelect();
        } else if (type == buttonType.mainMenu){
            this.toMainMenu();
        } else if (type == buttonType.yesQuit){
            this.quitYes();
        } else if (type == buttonType.noQuit){
            this.quitNo();
        } else if (type == buttonType.yesRate){
            this.rateYes();
        } else if (type == buttonType.noRate){
            this.rateNo();
        }
    }    

    void rateYes(){
        // The hasRate flag is saved before the dialogue closes and the store page for this app's
        // identifier opens.
        PlayerPrefs.SetInt("hasRate", 1);
        this.rateNo();
        Application.OpenURL("http://play.google.com/store/apps/details?id="+Application.identifier);
    }

    void rateNo(){
        this.setTextInvisible("Rate1");
        this.setTextInvisible("RateYes");
        this.setTextInvisible("RateNo");
        this.closeSettingBoard();
        // Clears the shared flag that marks the rate dialogue as open.
        WorldmapManager.isRateShowing = false;
    }

    void OnMouseOver() {
        if (Input.GetKeyDown(KeyCode.Mouse0)) {
        }
    }

    /// <summary>
    /// Does nothing when no object has this name, otherwise disables its Text component.
    /// </summary>
    private void setTextInvisible(string name){
        Debug.Log("namanya = "+name);
        GameObject textObject = GameObject.Find(name);
        if (textObject != null){
            Debug.Log("nemu "+name);
            UnityEngine.UI.Text theText = textObject.GetComponent<UnityEngine.UI.Text>();
            theText.enabled = false;
        }
    }

    private void quitNo(){
        this.setTextInvisible("Quit text 1");
        this.setTextInvisible("Quit yes");
        this.setTextInvisible("Quit no");

        this.closeSettingBoard();
    }

    private void closeSettingBoard(){
        // Each board tagged SettingBoard gets its own tween key, setting_ plus its index, and
        // slides to (-0.6, 20). When it arrives, it is destroyed, the dialogue flag is cleared and
        // one object tagged Setting is removed.
        GameObject[] boards = GameObject.FindGameObjectsWithTag("SettingBoard");
        for (var i = 0; i < boards.Length; i++)
        {
            GameObject board = boards[i];

            Vector3 to = new Vector3(-0.6f, 20, 0);

            board.Tween("setting_"+i, board.transform.position, to, 0.5f, TweenScaleFunctions.Linear,  delegate(ITween<Vector3> t)
            {
                board.transform.position = t.CurrentValue;
            },
            delegate(ITween<Vector3> t)
            {
                Destroy(board);

                MainMenuManager.isDialogueShowing = false;

                GameObject settingObj = GameObject.FindGameObjectWithTag("Setting");
                if (settingObj != null){
                    Destroy(settingObj);
                }
            }); 
        }
        
    }

    private void quitYes(){
        // With no gatePrefab assigned, this and the other gate actions do nothing.
        if (gatePrefab){
            showGate("quitYes", gatePrefab);
        }
    }

    private void toMainMenu()
    {
        if (gatePrefab){
            showGate("mainMenu", gatePrefab);
        }
    }

    private void toLevelSelect()
    {   
        if (gatePrefab){
            showGate("quit", gatePrefab);
        }
    }

    private void restartLevel()
    {   
        if (gatePrefab){
            showGate("restart", gatePrefab);
        }
    }

    /// <summary>
    /// The gate starts at (3.6, 44), or for mainMenu and quitYes at x -0.6 and 24 above the camera.
    /// It then slides to y -1, or for mainMenu to 0.7 below the camera. With the camera at y 10, a
    /// mainMenu gate moves from y 34 to 9.3.
    /// </summary>
    public static void showGate(string action, GameObject gatePref){
        if (InPauseButtonSource.camera == null){
            InPauseButtonSource.camera = Camera.main;
        }
        float gateX = 3.6f;
        float gateY = 44;
        if (action == "mainMenu" || action == "quitYes"){
            gateX = -0.6f;
            gateY = InPauseButtonSource.camera.transform.position.y + 24;
        }
        GameObject gate = GameObject.Instantiate(gatePref, new Vector3(gateX, gateY, 0), Quaternion.identity);
        Vector3 scaler = new Vector3(1.8f, 1.8f, 0);
        // Only the quit and restart gates are enlarged, to 1.8 in x and y.
        if (action == "quit" || action == "restart"){
            gate.transform.localScale = scaler;
        }

        // The gate sound follows the global sound mute flag.
        AudioSource gateSound = gate.GetComponent<AudioSource>();
        if (gateSound){
            gateSound.mute = GameManagerSource.isSoundMute;
            gateSound.Play();
        }

        gateY = -1.0f;
        if (action == "mainMenu"){
            gateY = InPauseButtonSource.camera.transform.position.y - 0.7f;
        }
        Vector3 to = new Vector3(gateX, gateY, 0);

        gate.Tween("gateClose", gate.transform.position, to, 0.5f, TweenScaleFunctions.Linear,  delegate(ITween<Vector3> t)
        {
           gate.transform.position = t.CurrentValue;
        },
        delegate(ITween<Vector3> t)
        {
            // Unpausing happens for every action. restart reloads the active scene by name, quit
            // loads build index 1, mainMenu loads index 0, and quitYes calls Application.Quit. Any
            // other action string only unpauses.
            GameManagerSource.isPaused = false;
            if (action == "restart"){
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }  
            if (action == "quit"){
                SceneManager.LoadScene(1);
            }
            if (action == "mainMenu"){
                SceneManager.LoadScene(0);
            }
            if (action == "quitYes"){
                Debug.Log("quit yes"); 
                Application.Quit();
            }
        });
    }
    
	// Update is called once per frame
	void Update () {
        // Music and sound sprites are set again every frame so they follow mute flags changed
        // anywhere else.
        if (this.myRenderer != null){
            if (type == buttonType.music){
                if (GameManagerSource.isMusicMute){
                    myRenderer.sprite = buttonSprites[1];
                } else {
                    myRenderer.sprite = buttonSprites[2];
                }
            }

            if (type == buttonType.sound){
                if (GameManagerSource.isSoundMute){
                    myRenderer.sprite = buttonSprites[5];
                } else {
                    myRenderer.sprite = buttonSprites[6];
                }
            }
        }

        // Every touch that begins this frame triggers its own raycast, so several new touches can
        // run the handler more than once.
        for (int i = 0; i < Input.touchCount; ++i) {
            if (Input.GetTouch(i).phase == TouchPhase.Began) {
                GameObject touchedObject = RaycastTouch.testRaycast();

                if (touchedObject == this.gameObject){
                    this.inPauseSelected();
                }
            }
        }
	}

}

/// <summary>
/// The ten kinds of button that setSprite and inPauseSelected switch on.
/// </summary>
public enum buttonType{
	credit,
	music,
	sound,
	restart,
	quit,
	mainMenu,
	yesQuit,
	noQuit,
	yesRate,
	noRate
};
