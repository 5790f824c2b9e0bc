/*
 * A collectible that can be taken once. getBonus marks it taken, detaches and shows its score
 * text, plays its sound, starts any power-up on the player and destroys the object. Grade scales
 * both the points shown and the model size.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {
	public enum State {
		Alive,
		Dying,
		Taken
	}
	
	public GameObject bonusTextGo;
	
	public int bonusPoints = 100;
	public int size = 1;
	public PowerUpEffect powerUp;
	public int powerUpDuration;
	private int grade = 1;
	
	public string sfxName;
	
	private AudioSource sfx;
	
	protected State state;
	
	protected float life;
	
	public Transform trans;
	private Transform model;
	
	private int enemyLevel;
	
	private void Awake() {
		bonusTextGo.active = false;
		trans = transform;
		model = trans.Find("Model");
	}
	
	// Use this for initialization
	private void Start () {
		bonusTextGo.GetComponent<TextMesh>().text = "+ " + bonusPoints*grade;
		
		// Grade 3 enlarges the model to 1.4 times size; setGrade must run before Start for the
		// text and scale to reflect it.
		model.transform.localScale = Vector3.one*size*(1f+(grade-1)*0.2f);
		
		sfx = Globals.soundPlayer.getSound(sfxName);
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
	
	public virtual int getBonus(Player player) {
		if(state == State.Taken) return 0;
		
		state = State.Taken;
		bonusTextGo.transform.parent = null;
		bonusTextGo.active = true;
		sfx.Play();
		if(powerUp) player.startPowerUp(powerUp, powerUpDuration);
		Destroy(gameObject);
		// Integer division makes enemy levels 0 to 9 a factor of 1 and 10 to 19 a factor of 2: 100
		// points at grade 2 and level 15 returns 400, while the text shows 200.
		return bonusPoints*grade*(1+enemyLevel/10);
	}
	
	
	public void setGrade(int grade) {
		this.grade = grade;
	}
	
	public void setEnemyLevel(int enemyLevel) {
		this.enemyLevel = enemyLevel;
	}
}
