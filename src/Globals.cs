using UnityEngine;

/// <summary>
/// Static handles are filled here in Awake. Other scripts should read them only from Start onward.
/// </summary>
public class Globals : MonoBehaviour { // singleton
	
	public static DifficultyMenager difficultyMenager;
	public static LevelCreator levelCreator;
	public static Respawner respawner;
	
	public static HighScoreController hsController;
	public static Transform mainCameraTr;
	public static FollowCamera followCamera;
	public static SoundPlayer soundPlayer;
	
	public static bool paused=true, firstTime=true; // da chiamare solo DOPO start in tutti gli script che le usano
	public static Globals instance;
	
	public HighScoreController localHsController;
	
	void Awake() { // viene chiamato prima di tutti gli altri start ed awake degli script dentro a questo gamObject
		
		Application.targetFrameRate=60;
		
		mainCameraTr=GameObject.Find("Main Camera - Persp").transform;
		followCamera=mainCameraTr.GetComponent<FollowCamera>();
		
		hsController=localHsController;
		
		levelCreator=GameObject.Find("Level").GetComponent<LevelCreator>();
		// The level is built before the difficulty manager and the respawner, which both receive
		// it.
		levelCreator.createLevel();
		
		difficultyMenager=GameObject.Find("Main Camera - Persp").GetComponent<DifficultyMenager>();
		difficultyMenager.init(levelCreator);
		
		respawner=GameObject.Find("Main Camera - Persp/Respawner").GetComponent<Respawner>();
		respawner.init(levelCreator);
		
		soundPlayer=GameObject.Find("SoundPlayer").GetComponent<SoundPlayer>();
		
		instance=this;
	}
	
	private float lastTime;
	private float pauseTime;
	
	/**
	 * Serve per interrompere il tempo di gioco
	 **/
	public void pauseGame(float pauseSeconds) {
		// With timeScale 0, deltaTime is zero, so the countdown below runs on real time.
		Time.timeScale=0; // tutti i movimenti a Time.deltaTime si ferano
		this.pauseTime=pauseSeconds; // nel frame dopo verrà riselezzata la nuova variabile e continuiamo novamente da dove ci eravamo fermati sulla barra del tempo
		lastTime=Time.realtimeSinceStartup;
		soundPlayer.pauseMusic();
	}
	
	public void Update() {
		// Update keeps running while timeScale is 0. pauseGame(2) resumes about 2 real seconds
		// later.
		if (pauseTime > 0) {
			float pauseChange = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
		
			pauseTime -= pauseChange;
			if (pauseTime <= 0) {
				pauseTime = 0;
				Time.timeScale = 1; //ricomincio a far scorrere il tempo
				soundPlayer.resumeMusic();
			}
		}
	}
	
	public static void resetLevel() {
		// Static fields survive a scene load, so the alive count and the pause flag are reset by
		// hand before reloading.
		Player.currentlyAlivePlayers=0;
		paused=false;
		// Also ends any timed pause in progress.
		Time.timeScale=1; // a restart ends any pause
		Application.LoadLevel(Application.loadedLevel); // resetta anche le statiche per andare a zero
	}
	
	public static void goToTitle() {
		Player.currentlyAlivePlayers=0;
		paused=false;
		Time.timeScale=1;
		Application.LoadLevel("TitleScreen");// resetta anche le statiche per andare a zero
	}
}
