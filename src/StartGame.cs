using UnityEngine;

/// <summary>
/// Title screen: player 1 starts alone and each further player joins with its own ACTION, in
/// order; UP/DOWN switch the mode and PAUSE starts the game. The statics are read by the game.
/// </summary>
public class StartGame : MonoBehaviour {
	
	public enum GameMode {
		EASY,
		ARCADE
	}
	
	private const int MAX_PLAYERS = 4;
	
	public static int nPlayers = 1;
	// ARCADE gives 3 lives and the normal high-score table, EASY its own table
	public static GameMode gameMode = GameMode.ARCADE;
	public static Color[] playerColors = new Color[] {
		new Color(1f, 0.2f, 0.2f, 1f),
		new Color(0.2f, 0.4f, 1f, 1f),
		new Color(0.2f, 0.9f, 0.2f, 1f),
		new Color(1f, 0.9f, 0.1f, 1f)
	};
	// Null: players are named "Player n"
	public static string[] playerName;
	
	// Shown for each player that has joined, in its colour
	public GameObject dummyPlayerPrefab;
	
	public GUIStyle titleStyle;
	public GUIStyle textStyle;
	
	void Awake() {
		nPlayers = 1;
	}
	
	void Start() {
		addDummy(0);
	}
	
	void Update() {
		// Every player's inputs are read each frame, so a held button counts once
		for(int i = 0; i < MAX_PLAYERS; i++) {
			bool action = Player.getInputDiscrete(i, AxisType.ACTION);
			bool up = Player.getInputDiscrete(i, AxisType.UP);
			bool down = Player.getInputDiscrete(i, AxisType.DOWN);
			bool pause = Player.getInputDiscrete(i, AxisType.PAUSE);
			
			if(i >= nPlayers) {
				// Only the next player in order may join
				if(action && i == nPlayers) {
					nPlayers++;
					addDummy(i);
				}
				continue;
			}
			
			// With two modes, UP and DOWN both switch to the other one
			if(up || down) {
				gameMode = gameMode == GameMode.EASY ? GameMode.ARCADE : GameMode.EASY;
			}
			
			if(pause) {
				Application.LoadLevel("Intro");
			}
		}
	}
	
	void addDummy(int playerId) {
		GameObject dummy = Instantiate(dummyPlayerPrefab);
		// Left to right, 3 apart: -4.5, -1.5, 1.5, 4.5
		dummy.transform.position = new Vector3(3f*playerId - 4.5f, -2f, 0f);
		dummy.GetComponent<DummyStartPlayer>().setColor(playerColors[playerId]);
	}
	
	void OnGUI() {
		// Kept at the top and bottom of the screen, clear of the centred controls overlay
		GUI.Label(new Rect(0f, 20f, Screen.width, 40f), "MODE: " + gameMode + "   (UP/DOWN to change)", titleStyle);
		GUI.Label(new Rect(0f, 60f, Screen.width, 30f), "PLAYERS: " + nPlayers, textStyle);
		if(nPlayers < MAX_PLAYERS) {
			GUI.Label(new Rect(0f, Screen.height - 80f, Screen.width, 30f), "Player " + (nPlayers + 1) + ": press ACTION to join", textStyle);
		}
		GUI.Label(new Rect(0f, Screen.height - 40f, Screen.width, 30f), "Press PAUSE to start", textStyle);
	}
}
