/*
 * Base enemy on top of Agent: while alive it accumulates aiTime and runs the aiCommands hook every
 * frame, and while dying it flies in a spinning arc. kill records the combo and zeroes life, and
 * landing on a block at full falling speed calls die, which drops a bonus and destroys the object.
 */
using UnityEngine;

public class Enemy : Agent {
	
	public int grade = 0; // 0, 1 , 2, per la velocità progressiva e i tick diversi
	protected float aiTime;
	
	public int aiTickTime=5;
	
	public GameObject bonusPrefab;
	private Bonus bonusDrop;
	private int enemiesKilledCombo;
	
	private float dyingMovementSpeedY=15f;
	private float dyingMovementSpeedX=10f;
	private float dyingRotationSpeed=720f;
	
	public Enemy() {
	}
	
	public override void Start() {
		base.Start();
		// Subclasses tint themselves by overriding getEnemyColor, and white is the default.
		setColor(getEnemyColor());
	}
	
	virtual public Color getEnemyColor() {
		return Color.white;
	}
	
	public override bool Update() {
		if(isDying()) {
			// Vertical speed starts at 15 and drops by 10 per second, so the enemy rises for 1.5
			// s, then horizontal speed decays while it falls, and from 2.5 s on the fall is
			// clamped at -10.
			dyingMovementSpeedY-=Time.deltaTime*10;
			if(dyingMovementSpeedY<0) {
				dyingMovementSpeedX*=(1f-Time.deltaTime*2);
			}
			if (dyingMovementSpeedY<-10) { // limita
				dyingMovementSpeedY=-10;
			}
			trans.position+=
				lastDirectionX*Vector3.right*dyingMovementSpeedX*Time.deltaTime +
				Vector3.up*dyingMovementSpeedY*Time.deltaTime;
			model.Rotate(0,0,Time.deltaTime*dyingRotationSpeed);
		}
		
		if(isAlive()) {
			aiTime+=Time.deltaTime;
			aiCommands(); // esegui e resetta le logiche se è stato ticcato
		}
		
		return base.Update();
	}
	
	// logiche deriate
	protected virtual void aiCommands() {
	}
	
	// FUNZIONI VITA MORTE
	
	public override void checkDyingCollision(Collider other) {
		switch(other.gameObject.tag) {
		case "side_wall":
			lastDirectionX=trans.position.x<other.transform.position.x? -1 : 1; // away from the wall (two wall blocks entered at once must not flip back)
			break;
		case "block":
			// Only a fall already at the -10 clamp ends the death, so a block touched while still
			// rising or slowing is passed through.
			if(dyingMovementSpeedY<=-10) {
				die(); // kill final
			}
			break;
		}
	}
	
	/**
	 * Uccide il nemico (while life>0), utilizzato in caso di esplosione per esempio.
	 * \param enemiesKilledCombo Il numero di nemici uccisi precedentemente a questo, (il numero corrisponde all'indice nel panel di spawn del bonus e del bonus stesso)
	 **/
	override public bool kill (int enemiesKilledCombo) {
		if(!base.kill(enemiesKilledCombo)) { // opera solo se il nemico è vivo
			return false;
		}
		// A combo below 1 becomes 1, so the bonus grade is at least 1.
		if(enemiesKilledCombo<1) enemiesKilledCombo=1;
		this.enemiesKilledCombo=enemiesKilledCombo;
		life=0;
		return true;
	}
	
	public void die() { // grafica morte (spawn bonus)
		if(state==AgentState.Dead) return; // il momento della morte viene eseguito una sola volta
		state=AgentState.Dead;
		
		// The bonus takes the stored combo as its grade and this enemy's grade as its level; the
		// combo is 0 if die runs without a prior kill.
		GameObject dropGo=Instantiate(bonusPrefab);
		dropGo.GetComponent<Bonus>().setGrade(enemiesKilledCombo);
		dropGo.GetComponent<Bonus>().setEnemyLevel(grade);
		dropGo.transform.position=trans.position;
		
		Destroy(gameObject);
	}

	// EFFETTI PERDITA VITA
	
	public override void doLostLifeLogic() {
		Globals.soundPlayer.getSound(deathSoundName).Play();
		
		if(model.animation && model.animation["hit"]) {
			model.animation.Play("hit");
			model.animation.CrossFadeQueued("idle",0.2f, QueueMode.CompleteOthers);
		}
	}
	
	public virtual void canSee(Collider other, bool closeRange) {
	}
	
	public virtual void cannotSee(Collider other, bool closeRange) {
	}
}
