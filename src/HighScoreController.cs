/*
 * Shows the high-score table and keeps a local top five. Update flips between the local and online
 * views every five seconds, and OnGUI draws the current view. The local view comes from
 * PlayerPrefs; the online view comes from text that GetScores downloads. postAndShowHighScores
 * first picks the key and URLs for the game mode, then posts the score and then fetches the list,
 * one after the other. The object deactivates itself in Awake, so it draws nothing until it is
 * activated again.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class HighScoreController : MonoBehaviour {
	
	private const bool SAVE_LOCALLY = true;
	
	/// <summary>
	/// Raw server reply: lines split on '\n', fields split on ';'; empty means nothing has been
	/// fetched yet.
	/// </summary>
	private string topFive = string.Empty;
	/// <summary>
	/// Number of local slots, keyed "name1".."name5" (and "score", "bubbles", "killed_enemies",
	/// "floor") in PlayerPrefs.
	/// </summary>
	private int topPlayers = 5;
	private string secretKey = string.Empty;
	private string addScoreURL="http://highscores.example/leader_easy.php?";
	private string highscoreURL="http://highscores.example/bestfive_easy.php";
	
	public GUIStyle titleStyle;
	public GUIStyle subTitleStyle;
	public GUIStyle textStyle;
	public GUITexture guitexture;
	
	void Awake() {
		gameObject.active=false;
	}
	
	void Start() {
		// Moves the 512x512 texture half its size left and down, so it sits centred on the
		// GUITexture's anchor.
		Rect newRect=new Rect(-512/2,-512/2,512,512); // siccome è a 512x512 devo solo spostarla centrale
		guitexture.pixelInset=newRect;
	}
	
	private bool showLocal=false;
	private float selfTime=0;
	void Update() {
		selfTime+=Time.deltaTime;
		if(selfTime>5) {
			selfTime=0;
			showLocal=!showLocal;
		}
	}
	
	/// <summary>
	/// Switches the key and both URLs to the easy set or the normal set, so posting and fetching
	/// use the lists for the current mode.
	/// </summary>
	void SetLinkDifficultyMode() {
		if(StartGame.gameMode==StartGame.GameMode.EASY) {
			secretKey="SECRET_KEY_EASY_PLACEHOLDER";
			addScoreURL="http://highscores.example/leader_easy.php?";
			highscoreURL="http://highscores.example/bestfive_easy.php";
		} else {
			secretKey="SECRET_KEY_PLACEHOLDER";
			addScoreURL="http://highscores.example/leader.php?";
			highscoreURL="http://highscores.example/bestfive.php";
		}
	}
	void OnGUI() {
		GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height));
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if(showLocal) {
					GUILayout.Label ("TOP 5 LOCAL:",titleStyle);
				} else {
					GUILayout.Label ("TOP 5 ONLINE:",titleStyle);
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Name",subTitleStyle, GUILayout.Width(80));
					GUILayout.Label ("Points",subTitleStyle, GUILayout.Width(80));
					GUILayout.Label ("Bubbles\nshot",subTitleStyle, GUILayout.Width(80));
					GUILayout.Label ("Level\nreached",subTitleStyle, GUILayout.Width(80));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			if(showLocal) {
				for(int i=1;i<=topPlayers;i++) {
					// Empty slots are skipped, so fewer than five rows can show.
					if(PlayerPrefs.HasKey("name"+i)) {
						GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.Label(PlayerPrefs.GetString("name"+i),textStyle, GUILayout.Width(80));
							GUILayout.Label(string.Empty+PlayerPrefs.GetInt("score"+i),textStyle, GUILayout.Width(80));
							GUILayout.Label(string.Empty+PlayerPrefs.GetInt("bubbles"+i),textStyle, GUILayout.Width(80));
							GUILayout.Label(string.Empty+PlayerPrefs.GetInt("floor"+i),textStyle, GUILayout.Width(80));
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
					}
				}
			} else {
				if (topFive != string.Empty) {
					string[] topFiveLines=topFive.Split('\n');
					foreach(string topFiveLine in topFiveLines) {
						
						string[] infos=topFiveLine.Split(';');
						// Lines with fewer than four fields, such as a trailing empty line, are
						// not drawn; extra fields are ignored.
						if(infos.Length>=4) {
							GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(infos[0],textStyle, GUILayout.Width(80));
								GUILayout.Label(infos[1],textStyle, GUILayout.Width(80));
								GUILayout.Label(infos[2],textStyle, GUILayout.Width(80));
								GUILayout.Label(infos[3],textStyle, GUILayout.Width(80));
								GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
						}
					}
				}
			}
			
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Press R to restart!",subTitleStyle, GUILayout.Width(400));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	IEnumerator PostScores(string name, int score, int bubbles, int killed_enemies, int floor) {
		// Sends the name and score to the server side script.
		string hash = Md5Functions.Md5Sum(name + score.ToString() + bubbles.ToString() + floor.ToString() + secretKey);
		string post_url = addScoreURL + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&bubbles=" + bubbles + "&enemy=" + floor + "&hash=" + hash;
	 
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done
		// A failed post is only printed; the local table below is updated either way.
		if (hs_post.error != null)
		{
			print("There was an error posting the high score: " + hs_post.error);
		}
		
		
		// Walks the slots from best to worst and puts the new score into the first slot that holds
		// a strictly lower score; a missing slot reads as 0. For example, with 100, 80, 50 in
		// slots 1 to 3, a score of 90 fails at slot 1 and fits at slot 2.
		for(int i=1;i<=topPlayers;i++) {
			int oldScore=PlayerPrefs.GetInt("score"+i,0);
			if(oldScore<score) {
				// sono da qui in avanti a scendere, quello del ciclo è da spostare a livello+1
				for(int j=topPlayers-1;j>=i;j--) { // dai 4 in giu, decrementando
					if(PlayerPrefs.HasKey("name"+j)) {
						PlayerPrefs.SetString("name"+(j+1),PlayerPrefs.GetString("name"+j));
						PlayerPrefs.SetInt("score"+(j+1),PlayerPrefs.GetInt("score"+j));
						PlayerPrefs.SetInt("bubbles"+(j+1),PlayerPrefs.GetInt("bubbles"+j));
						PlayerPrefs.SetInt("killed_enemies"+(j+1),PlayerPrefs.GetInt("killed_enemies"+j));
						PlayerPrefs.SetInt("floor"+(j+1),PlayerPrefs.GetInt("floor"+j));
					}
				}
				PlayerPrefs.SetString("name"+i,name);
				PlayerPrefs.SetInt("score"+i,score);
				PlayerPrefs.SetInt("bubbles"+i,bubbles);
				PlayerPrefs.SetInt("killed_enemies"+i,killed_enemies);
				PlayerPrefs.SetInt("floor"+i,floor);
				
				// Stops after the first insert. A score that is not higher than any stored score,
				// or is 0, is not saved.
				break; // Ho trovato che è piu' alto di qualcun altro e mi sono piazzato con la stringa nell'offset di PlayerPrefs, fine ciclo
			}
		}
	}
	 
	 
	IEnumerator GetScores() {
		WWW hs_get = new WWW(highscoreURL);
		yield return hs_get;
	 
		if (hs_get.error != null)
		{
			print("There was an error getting the high score: " + hs_get.error);
		}
		else
		{
			// Only a successful fetch replaces the list, so an error keeps the last rows.
			topFive = hs_get.text;
		}
	}
	
	/// <summary>
	/// These two methods do not call SetLinkDifficultyMode, so they use whatever key and URLs the
	/// fields hold at the time.
	/// </summary>
	public void postScores(string name, int score, int bubbles, int killed_enemies, int floor_level) {
		StartCoroutine(PostScores(name,score,bubbles,killed_enemies,floor_level)); // Threaded, un pò come con AsyncTask in android
	}
	
	public void showHighScores() {
		StartCoroutine(GetScores()); // Threaded
	}
	
	public void postAndShowHighScores(string name, int score, int bubbles, int killed_enemies, int floor_level) {
		StartCoroutine(postAndShowHighScoresCoroutine(name,score,bubbles,killed_enemies,floor_level)); // Threaded
	}
	public IEnumerator postAndShowHighScoresCoroutine(string name, int score, int bubbles, int killed_enemies, int floor_level) {
		// Must run before posting so the hash and the URLs match the current game mode.
		SetLinkDifficultyMode();
		// Waiting for the post to finish before fetching lets the downloaded list include the new
		// score.
		yield return StartCoroutine(PostScores(name,score,bubbles,killed_enemies,floor_level));
		yield return StartCoroutine(GetScores());
		
	}
}
