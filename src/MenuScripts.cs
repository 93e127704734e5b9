/*
 * Drives the main menu. It chooses between the long and short intro, starts the menu music, and
 * sends Play either to the continue screen or straight into the game. It also toggles the gallery
 * and credits panels together with a click blocker.
 */
using UnityEngine;

public class MenuScripts : MonoBehaviour
{
	public GameObject longIntro;
	public GameObject shortIntro;
	public MelreNiaScreen startScreen;
	public GameObject gallery;
	public GameObject credits;
	public GameObject blockclick;
	/// <summary>
	/// The field is static, so it survives scene reloads within one run. Only the first menu Start
	/// keeps the long intro, and later ones switch to the short intro with no start delay.
	/// </summary>
	private static bool playLongIntro = true;

	// Use this for initialization
	void Start ()
	{
		
		if (playLongIntro) {
			playLongIntro = false;
		} else {
			startScreen.startDelay = 0;
			longIntro.SetActive (false);
			shortIntro.SetActive (true);
		}
		BackgroundMusic.instance.play(BackgroundMusic.instance.menuBG);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// F12 wipes saved progress from the menu.
		if (Input.GetKeyDown (KeyCode.F12)) {
			LevelsManager.instance.clearProgress ();
		}
	}

	public void OnPlayClick(){
		// If saved progress loads, the play screen opens, and its continue button is destroyed
		// once the game is completed. Otherwise a game starts directly.
		if(LevelsManager.instance.loadProgress()){
			GetComponent<MelreNiaNavigationManager> ().goTo ("play");
			if(LevelsManager.instance.gameCompleted && transform.FindChild("play").FindChild("BtnContinue") != null){
				Destroy(transform.FindChild("play").FindChild("BtnContinue").gameObject);
			}
		}else{
			startgame ();
		}
	}

	public void clearProgress(){
		LevelsManager.instance.clearProgress ();
	}

	public void startNewGame(){
		clearProgress ();
		startgame ();

	}

	public void startgame(){
		// The loading screen is shown first, then the game scene is requested.
		GetComponent<MelreNiaNavigationManager> ().goTo ("loading");
		GetComponent<MelreNiaNavigationManager>().gotoScene("game");
	}

	public void showGallery(){
		// blockclick is shown with each panel and hidden with it.
		blockclick.SetActive (true);
		gallery.SetActive (true);
	}
	public void hideGallery(){
		blockclick.SetActive (false);
		gallery.SetActive (false);
	}

	public void showCredits(){
		blockclick.SetActive (true);
		credits.SetActive (true);
	}
	public void hideCredits(){
		blockclick.SetActive (false);
		credits.SetActive (false);
	}
}
