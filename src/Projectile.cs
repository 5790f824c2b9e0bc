/*
 * Base behaviour for projectiles. Each frame moves the object by its velocity and can add gravity,
 * spin, facing and wind steering. A state machine (Spawning, Alive, Dying, Dead, Caught) scales
 * the object between START_SIZE and END_SIZE. Each state change calls a virtual do...Logic hook,
 * so subclasses add behaviour without changing the shared motion code. Trigger contacts go to hit
 * methods chosen by tag.
 */
using UnityEngine;

public class Projectile : CollidingObject {

	public enum State{
		Caught,
		Spawning,
		Alive,
		Dying,
		Dead
	};

	private Vector3 tmpPos;
	protected Vector3 lastPos;
	protected State state = State.Alive;
	protected Vector2 velocity = Vector2.zero;
	protected float checkDirectionTime = 0;

	protected float END_SIZE = 1f;
	protected float ROTATION_SPEED = 90f;
	protected float GRAVITY = -10f;
	protected float SHOOT_SPEED = 1f;
	public float MAX_GROW_DELAY = 2f;

	public string spawnSfxName = string.Empty;
	public string dieSfxName = string.Empty;
	private AudioSource spawnSfx;
	private AudioSource dieSfx;

	//bools
	protected bool canFloat = false;
	protected bool canRotate = false;
	protected bool canGravity = false;
	protected bool canFaceDirection = false;
	protected bool canPassBlocks = false;
	protected bool inAir = true;
	protected bool canStopOverBlocks = false;

	//floats
	protected float SPAWN_DURATION = 0f;
	protected float DYING_DURATION = 0f;
	public int frequency = 0;
	protected float life = 0;

	//other
	public Agent owner = null;


	public virtual bool canGrow{
		get{return false;}
	}

	protected virtual float START_SIZE{
		get{return 0f;}
	}

	public virtual float SHOOT_DELAY_MULTIPLIER{
		get{return 1f;}
	}

	public override void Awake () {
		base.Awake ();
		setSpawning ();
		colorAlpha = 0.5f;
	}

	public virtual void Start(){
	}

	public override bool Update () {

		// Returning false tells an overriding Update to skip its own work as well.
		if (Globals.paused){
			return false;
		}

		base.Update ();
		if (state == State.Caught) {
			return false;
		}

		// During Spawning, life counts from Awake. setDying resets it, so the Dying check measures
		// from when dying began.
		life += Time.deltaTime;

		// The new position uses the velocity from before this frame's gravity step, so gravity
		// shows up one frame later.
		tmpPos = trans.position;
		tmpPos.x += velocity.x * Time.deltaTime;
		tmpPos.y += velocity.y * Time.deltaTime;


		//apply gravity while in the air
		if (canGravity && inAir) {
			velocity.y += Time.deltaTime * GRAVITY;
		}

		//handle rotation
		if (canRotate){
			// Spins about Z against the horizontal travel: a velocity.x of 2 with ROTATION_SPEED
			// 90 turns the model by -180 degrees per second.
			this.model.Rotate (Vector3.forward, -velocity.x * Time.deltaTime * ROTATION_SPEED);
		}

		//face direction
		if (canFaceDirection) {
			model.LookAt (this.transform.position + new Vector3 (velocity.x, velocity.y, 0));
		}

		//move based on speed
		trans.position = tmpPos;
		lastPos = trans.position;

		//float floating object
		if (canFloat) {
			// Once a second the velocity is replaced by the wind direction the level reports at
			// this position.
			checkDirectionTime += Time.deltaTime;
			if (checkDirectionTime > 1f){
				checkDirectionTime = 0f;
				checkDirection ();
			}
		}


		//logic based on present state
		switch (state) {
		case State.Spawning:
			//change size to end size over spawn duration
			if (SPAWN_DURATION == 0) {
				transform.localScale = Vector3.one * END_SIZE;
			}else{
				// Grows linearly from START_SIZE to END_SIZE over SPAWN_DURATION. For example, 0
				// to 1 over 0.5 s adds 2 × deltaTime each frame, and setAlive then sets exactly
				// END_SIZE, removing any overshoot.
				transform.localScale += Vector3.one * (END_SIZE - START_SIZE) * Time.deltaTime / SPAWN_DURATION;
			}

			if (life > SPAWN_DURATION) {
				setAlive ();
			}
			break;
		case State.Dying:
			//decrease size over dying duration
			if (DYING_DURATION == 0) {
				transform.localScale = Vector3.one * START_SIZE;
			}else{
				transform.localScale -= Vector3.one * (END_SIZE - START_SIZE) * Time.deltaTime / DYING_DURATION;
			}

			if (life > DYING_DURATION) {
				setDead();
			}
			break;
		}

		return true;
	}


	public void setVelocity (Vector3 velocity) {
		this.velocity = velocity;
	}

	public void setAlive() {
		trans.localScale = Vector3.one * END_SIZE; //set end large enough to be functional
		trans.localEulerAngles = new Vector3(0, 0, 0); //reset rotations after spawning
		state = State.Alive;
		doAliveLogic ();
	}
	public virtual void doAliveLogic () {
	}

	public void setDead() {
		transform.localScale = Vector3.one * START_SIZE; //set end small
		state = State.Dead;
		doDeadLogic ();
	}
	public virtual void doDeadLogic () {
	}

	/// <summary>
	/// Returns false and changes nothing if already dying, so repeated calls neither restart the
	/// timer nor replay the sound.
	/// </summary>
	public bool setDying() {
		if (state == State.Dying) {
			return false;
		}

		state = State.Dying;
		life = 0;
		doDyingLogic ();

		if (dieSfx) {
			dieSfx.Play ();
		}

		return true;
	}
	public virtual void doDyingLogic() {
	}


	/// <summary>
	/// Returns null if already caught. Otherwise it attaches this projectile at the catcher's
	/// origin, at half END_SIZE and tilted 45 degrees, and returns it. Update leaves it there while
	/// the state stays Caught.
	/// </summary>
	public Projectile setCaught(Transform catchingTrans) {
		if (state == State.Caught) {
			return null;
		}

		state = State.Caught;
		trans.parent = catchingTrans;
		trans.localPosition = Vector3.zero;

		//set to half the end size
		trans.localScale = Vector3.one * END_SIZE * 0.5f;
		trans.localEulerAngles = new Vector3(0, 0, 45);

		return this;
	}

	public void shootFromAgent(Agent owner, Vector3 ownerDirection, float ownerShootSpeed, Color color) {

		this.owner = owner;

		transform.parent = null;
		setColor (color);

		doShootLogic (ownerDirection, ownerShootSpeed);

		if (spawnSfx) {
			spawnSfx.Play ();
		}
	}

	/// <summary>
	/// Sounds are looked up only for non-empty names; otherwise the fields stay null and later Play
	/// calls are skipped.
	/// </summary>
	public void setSpawning() {
		if (dieSfxName != string.Empty) {
			dieSfx = Globals.soundPlayer.getSound (dieSfxName);
		}
		if (spawnSfxName != string.Empty) {
			spawnSfx = Globals.soundPlayer.getSound (spawnSfxName);
		}

		transform.localScale = Vector3.one * START_SIZE;
		state = State.Spawning;
	}

	public virtual void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed){
	}

	public virtual void OnTriggerEnter(Collider other) {
		switch (other.gameObject.tag) {
		case "enemy":
			hitEnemy (other);
			break;
		case "player":
			hitPlayer (other);
			break;
		case "side_wall":
			hitWall (other);
			break;
		case "block":
			if (!canPassBlocks) {
				hitBlock(other);
			}
			break;
		}
	}

	public virtual void OnTriggerExit(Collider other) {
	}

	public virtual void hitEnemy(Collider other) {
	}

	public virtual void hitPlayer(Collider other) {
	}

	public virtual void hitWall(Collider other) {
	}

	public virtual void hitBlock(Collider other) {
		// Lands only when allowed and checkAbove succeeds. Clearing inAir stops gravity in Update,
		// and the zeroed vertical speed keeps it resting.
		if (canStopOverBlocks && checkAbove(other)) {
			inAir = false;
			velocity.y = 0f;
		}
	}	

	public virtual void OnTriggerStay(Collider other) {

	}


	//extra functions
	void checkDirection () {
		Vector3 newDir = LevelCreator.getWindDirection (velocity, trans.position);
		setVelocity (newDir);
	}

	public virtual void canSense (Collider other){}
	public virtual void cannotSense (Collider other){}
}
