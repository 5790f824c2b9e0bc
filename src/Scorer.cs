using UnityEngine;

/// <summary>
/// A player's score on the HUD: its TextMesh shows the player's name and score.
/// </summary>
public class Scorer : MonoBehaviour {
	
	// Points of the first bubble in a combo; each further bubble is worth this much more
	private const int BUBBLE_POINTS = 10;
	
	private Player player;
	private int totalScore;
	
	public void setPlayer(Player player) {
		this.player = player;
		updateText();
	}
	
	public void addScore(int score) {
		totalScore += score;
		updateText();
	}
	
	/// <summary>
	/// The k-th bubble of a combo gives k * BUBBLE_POINTS, e.g. 3 bubbles give 10 + 20 + 30 = 60.
	/// </summary>
	public void popBubblesCombo(int bubblesPopped) {
		addScore(BUBBLE_POINTS*bubblesPopped*(bubblesPopped + 1)/2);
	}
	
	public int getTotalScore() {
		return totalScore;
	}
	
	void updateText() {
		// Player.Start sets the name (StartGame.playerName or "Player n") before calling setPlayer
		string playerName = player ? player.name : string.Empty;
		GetComponent<TextMesh>().text = playerName + "\n" + totalScore;
	}
}
