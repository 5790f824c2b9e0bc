using UnityEngine;

/// <summary>
/// Follows the player upwards; each half floor climbed raises the difficulty, and lingering too
/// long on one level hurries the game.
/// </summary>
public class DifficultyMenager : MonoBehaviour {
	
	public const bool ADAPTED_DIFFICULTY = true;
	
	static int HURRY_UP_TIME = 30; // Time after which the big blubba is hurried up
	
	public int difficultyLevel;
	int reachedDifficultyLevel;
	
	LevelCreator levelCreator;
	
	// Attempt to give some more control to the player
	public GameObject bigBlubba; // As it is the one which really age
	float floorTime = 0; // How much can a player age in a floor
	bool hurriedUp;
	public HurryUpText hurryUpText;
	
	// Music
	public AudioSource mainMusic;
	
	public void init(LevelCreator levelCreator) {
		this.levelCreator = levelCreator;
	}
	
	public void Start() {
      levelCreator.changeLevel(difficultyLevel);
	}
	
	private void Update() {
      if (Globals.paused) return;
      
      reachedDifficultyLevel = Mathf.Max(reachedDifficultyLevel, difficultyLevel);
      // For example, with FLOOR_HEIGHT 10 a y of 12 gives level 2. Falling lowers difficultyLevel
      // but not reachedDifficultyLevel, so changeLevel fires only on new heights.
      difficultyLevel = Mathf.FloorToInt(transform.position.y / (LevelCreator.FLOOR_HEIGHT*0.5f));
      if (difficultyLevel > reachedDifficultyLevel) {
         levelCreator.changeLevel(difficultyLevel);
		 floorTime = 0;
		 setHurryUp(false);
      } else {
		 floorTime += Time.deltaTime;
		 // Hurry only while at least one player is alive, so the timer has no effect after
		 // everyone has died.
		 if (Player.currentlyAlivePlayers > 0f && floorTime >= HURRY_UP_TIME)
			setHurryUp(true);
	  }
	}
	
	void setHurryUp(bool choice) {
		if (choice) {
			// Guard so the hurry text and speed-up fire once rather than every frame after the
			// limit.
			if (hurriedUp)
				return;
			hurriedUp = true;
			bigBlubba.GetComponent<BigBadBlubba>().hurryUp();
			hurryUpText.hurryUp();
			mainMusic.pitch = 1.2f;
		}
		else {
			hurriedUp = false;
			bigBlubba.GetComponent<BigBadBlubba>().slowDown();
			mainMusic.pitch = 1f;
		}
	}
}
