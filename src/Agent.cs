/*
 * Drives a platform character: the start/stop methods only set action flags, and Update turns
 * those flags, gravity, the stun timer and the shot timer into a position change each frame. The
 * trigger callbacks count overlapping blocks, bubbles and side walls. They also snap the agent
 * onto block tops or against sides, setting inAir and the canMove flags that Update reads. The
 * state methods gate Update, which stops moving the agent once it is caught, dying or dead.
 * Subclasses react through the empty virtual collision and life-loss hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Agent : CollidingObject {
	/// <summary>
	/// Update returns early for Caught, Dying and Dead; a Stunned agent still falls under gravity,
	/// but stun clears every action flag.
	/// </summary>
	public enum AgentState {
		Start=0,
		Alive=1,
		Caught=2,
		Stunned=3,
		Dying=4,
		Dead=5
	}
	
	public enum AnimateState {
		Idle, Walking, Attack, Spawning
	}
	
	protected AnimateState     animateState;
	private AnimateState       lastAnimateState;
	
	protected AgentState       state;
	
	protected float            life;
	
	protected bool             knockedBack;
	protected int              bubblesShot = 0;
	
	public bool                catcheable = true;
	
	public bool                flying;
	
	public float               shootSpeed = 20f;
	public float               walkSpeedX = 4f;
	public float               flySpeedY = 4f;
	public float               airSpeedX = 2f;
	public float               gravity  = 20f;
	public float               jumpImpulseY = 10.5f;
	public float               shootDelay = 0.2f;
	public float               agentSize = 1f;
	private float shootTime;
	private bool inAir = true;
	
	protected float turnAngle = 30f;
	
	public int maxLives = 1;
	protected int lives;
	
	public string              deathSoundName = "diemid";
	
	public float               maxFallSpeedY = 5f;
	
	public bool                invulnerable;
	public bool                invincible;
	public bool                shooting;
	
	public int anger = 1;
	protected int nBlocks;
	protected int nBubbles;
	protected int lastDirectionX = 1;
	protected int lastDirectionY = 1;
	
	private float speedY;
	private float speedX;
	
	/// <summary>
	/// Applied together with agentSize in Awake and setAlive, so agentSize 1 gives a scale of 0.95,
	/// which is the size the collision snapping uses.
	/// </summary>
	private float sizeMultiplier = 0.95f;
	
	protected bool canMoveLeft  = true;
	protected bool canMoveRight = true;
	protected bool canMoveUp    = true;
	protected bool canMoveDown  = true;
	private bool fellFromBlock = false;
	private bool switchDirectionMidJump = false;
	
	private float stunnedTime;
	public float stunResistence;
	private Vector3 knockBackImpulse;
	
	public ParticleSystem rageParticles;
	
	public GameObject projectilePrefab;
	private Projectile projectileType;
	private GameObject projectileInstance;
	
	private bool isGrowingProjectile;
	
	
	/// <summary>
	/// Blocks the agent was pushed against on each side; the matching canMove flag comes back only
	/// when its list is empty again in OnTriggerExit.
	/// </summary>
	private List<GameObject> leftBlocks;
	private List<GameObject> rightBlocks;
	private List<GameObject> underBubbles;
	private Vector3 tmpPos;
	
	public GameObject stunStatusGo;
	
	private bool actionGoLeft;
	private bool actionGoRight;
	private bool actionGoUp;
	private bool actionGoDown;
	private bool actionJump;
	private bool actionShoot;
	
	private int nRightBlocks;
	private int nLeftBlocks;
	private int nWalls;
	
	public override void Awake() {
		base.Awake();
		
		lives = maxLives;
		
		trans.localScale = Vector3.one * agentSize * sizeMultiplier;
		
		// The lists must exist before any trigger event and before setActive clears them.
		leftBlocks = new List<GameObject>();
		rightBlocks = new List<GameObject>();
		
		if(rageParticles) {
			rageParticles.transform.parent = trans;
			rageParticles.enableEmission = false;
		}
		
		// Update reads projectileType whenever shooting is set, so a prefab has to be assigned
		// before shooting is enabled.
		if(projectilePrefab) {
			setProjectilePrefab(projectilePrefab);
		}
	}
	
	public virtual void Start() {
		setAlive();
		if(stunStatusGo) {
			stunStatusGo.active = false;
		}
		if(model.animation) {
			model.animation.Play("idle");
		}
	}
	
	#region START ACTIONS
	public void startGoLeft() {
		turnLeft();
		actionGoLeft = true;
		
		if(model.animation && model.animation["walking"]) {
			animateState = AnimateState.Walking;
		}
	}
	
	/// <summary>
	/// Only an agent that was actually going left falls back to Idle, so releasing a key that was
	/// not held leaves the current animation alone.
	/// </summary>
	public void stopGoLeft() {
		if(actionGoLeft) {
			animateState = AnimateState.Idle;
		}
		actionGoLeft = false;
	}
	
	public void startGoRight() {
		turnRight();
		actionGoRight = true;
		
		if(model.animation && model.animation["walking"]) {
			animateState = AnimateState.Walking;
		}
	}
	
	public void stopGoRight() {
		if(actionGoRight) {
			animateState = AnimateState.Idle;
		}
		actionGoRight = false;
	}
	
	/// <summary>
	/// Facing is shown by yawing the model, not by mirroring it: with turnAngle 30 the model sits
	/// at -30 degrees facing right and +30 facing left.
	/// </summary>
	public void turnRight() {
		lastDirectionX = 1;
		var a = model.localEulerAngles;
		a.y = -turnAngle;
		model.localEulerAngles = a;
	}
	
	public void turnLeft() {
		lastDirectionX = -1;
		var a = model.localEulerAngles;
		a.y = turnAngle;
		model.localEulerAngles = a;
	}
	
	public void startGoUp() {
		actionGoUp = true;
	}
	
	public void stopGoUp() {
		actionGoUp = false;
	}
	
	public void startGoDown() {
		actionGoDown = true;
	}
	
	public void stopGoDown() {
		actionGoDown = false;
	}
	
	public void startJump() {
		actionJump = true;
	}
	
	public void stopJump() {
		actionJump = false;
	}
	
	public void startShoot() {
		actionShoot = true;
		if(model.animation && model.animation["attack"]) {
			animateState = AnimateState.Attack;
		}
	}
	
	public void stopShoot() {
		if(actionShoot && model.animation && model.animation["idle"]) {
			animateState = AnimateState.Idle;
		}
		actionShoot = false;
	}
	
	#endregion

	/// <summary>
	/// Returns false when paused or out of play, so an override can skip its own work; base.Update
	/// and the life timer still run for caught, dying and dead agents.
	/// </summary>
	public override bool Update() {
		if(Globals.paused) return false;
		
		base.Update();
		life += Time.deltaTime;
		
		if(isCaught() || isDying() || isDead()) return false;
		
		//gravity
		if(!flying && inAir) {
			// With gravity 20 at 60 frames per second, speedY drops by about 0.33 per frame and
			// reaches the -5 cap after about 15 frames from rest.
			speedY -= gravity * Time.deltaTime;
			if(speedY < -maxFallSpeedY) {
				speedY = -maxFallSpeedY;
			}
		}
		
		// Clips are switched only when animateState changes, not every frame.
		if(model.animation && lastAnimateState != animateState) {
			lastAnimateState = animateState;
			switch(animateState) {
			case AnimateState.Idle:
				model.animation.CrossFadeQueued("idle", 0.4f, QueueMode.PlayNow);
				break;
			// No clip here; the attack clip is played when a projectile actually fires.
			case AnimateState.Attack:
				break;
			case AnimateState.Walking:
				model.animation.Play("idle");
				model.animation.CrossFade("walking");
				break;
			// Spawning resets itself to Idle, so on the next frame the changed state queues the
			// idle clip behind the spawn clip.
			case AnimateState.Spawning:
				model.animation.CrossFade("spawn");
				animateState = AnimateState.Idle;
				break;
			}
		}
	
		if(isStunned()) {
			stunnedTime -= Time.deltaTime;
			if(stunnedTime <= 0f) {
				// When the stun ends, setAlive returns the agent to play and removeStun hides the
				// stun icon.
				setAlive();
				removeStun();
			}
		}
		
		if(shooting) {
			if (shootTime >= 0f) {
				shootTime += Time.deltaTime;
			}
			
			// Holding fire for shootDelay creates a projectile and restarts the timer. It then
			// grows until fire is released or MAX_GROW_DELAY passes, and fires either way. With
			// shootDelay 0.2, creation happens 0.2 s after the last shot.
			if(projectileType.canGrow) {
				if(actionShoot) {
					if (isGrowingProjectile) {
						if(shootTime >= projectileType.MAX_GROW_DELAY) {
							isGrowingProjectile = false;
							shootProjectile();
						}
					} else if(shootTime >= shootDelay) {
						isGrowingProjectile = true;
						createProjectile();
						shootTime = 0f;
					}
				} else if(isGrowingProjectile) {
					isGrowingProjectile = false;
					shootProjectile();
					if(model.animation) {
						model.animation.Stop();
						model.animation.CrossFade("attack");
					}
				}
			} else {
				// While fire is held, one shot per shootDelay times the multiplier;
				// shootProjectile zeroes shootTime. With a multiplier of 2 and shootDelay 0.2,
				// that is one shot every 0.4 s.
				if(actionShoot && shootTime >= shootDelay*projectileType.SHOOT_DELAY_MULTIPLIER) {
					createProjectile();
					shootProjectile();
					if(model.animation) {
						model.animation.Stop();
						model.animation.CrossFade("attack");
					}
				}
			}
		}
		
		// walking/flying
		if(flying) {
			if(canMoveUp && actionGoUp) {
				// Scaled by (1+anger)/2: anger 1 flies at flySpeedY, anger 3 at twice that. Down
				// is checked after up, so down wins when both are held.
				speedY = flySpeedY*((1+anger)*0.5f);
				if(lastDirectionY != 1) {
					lastDirectionY = 1;
				}
			}
			if(canMoveDown && actionGoDown) {
				speedY = -flySpeedY*((1+anger)*0.5f);
				if(lastDirectionY != -1) {
					lastDirectionY = -1;
				}
			}
		} else {
			// on-ground actions
			if(!inAir) {
				// A jump is only taken from the ground and replaces any vertical speed with the
				// impulse.
				if(actionJump) {
					inAir = true;
					speedY = 0f;
					speedY += jumpImpulseY;
				}
			}
		}
		
		// lateral movement
		float currentSpeed = (inAir && (switchDirectionMidJump || fellFromBlock)) ? airSpeedX*anger : walkSpeedX*anger;
		// Horizontal speed is rebuilt from input every frame, so it stops as soon as no key is
		// held; left is checked last and wins over right.
		speedX = 0f;
		if(canMoveRight && actionGoRight) {
			speedX = currentSpeed;
			if(lastDirectionX != 1) {
				lastDirectionX = 1;
				// Turning around while airborne locks in the air speed until the agent lands on a
				// block.
				if(inAir) switchDirectionMidJump = true;
			}
		}
		if(canMoveLeft && actionGoLeft) {
			speedX = -currentSpeed;
			if(lastDirectionX != -1) {
				lastDirectionX = -1;
				if(inAir) switchDirectionMidJump = true;
			}
		}
		
		// applying movement vector
		trans.position += 
			Vector3.right*speedX*Time.deltaTime +
			Vector3.up*speedY*Time.deltaTime;
		
		return true;
	}
	
	private void createProjectile() {
		// The projectile is parented to the agent, half a unit out on the facing side, so it
		// follows the agent while it grows.
		projectileInstance = Instantiate(projectilePrefab);
		projectileInstance.transform.parent = trans;
		projectileInstance.transform.localPosition = lastDirectionX*Vector3.right*0.5f;
	}
	
	private void shootProjectile() {
		// Fires along the facing direction, restarts the shot timer and counts the shot.
		projectileInstance.GetComponent<Projectile>().shootFromAgent(this, Vector3.right*lastDirectionX, shootSpeed, myColor);
		shootTime = 0f;
		bubblesShot++;
	}
	
	public void setProjectilePrefab(GameObject projectilePrefab) {
		// A held growing projectile is let go, as if fire were released
		if(isGrowingProjectile) {
			isGrowingProjectile = false;
			shootProjectile();
		}
		// projectileType is cached here because Update reads canGrow and the timing constants from
		// it every frame.
		this.projectilePrefab = projectilePrefab;
		projectileType = projectilePrefab.GetComponent<Projectile>();
	}
	
	#region COLLISIONS
	public void OnTriggerEnter(Collider other) {
		// A dying agent gets its own hook first and still goes through the counting and snapping
		// below.
		if(state == AgentState.Dying) {
			checkDyingCollision(other);
		}
		switch(other.gameObject.tag) {
		case "bubble":
			nBubbles++;
			break;
		case "block":
			nBlocks++;
			break;
		case "bonus":
			bonusCollided(other);
			break;
		case "side_wall":
			nWalls++;
			break;
		case "enemy":
			enemyCollided(other);
			break;
		case "big_bad_blubba":
			forceKill();
			break;
		case "player":
			playerCollided(other);
			break;
		}
		
		// Half extents are taken from localScale, not from collider bounds.
		float halfSize = trans.localScale.y / 2f;
		float otherHalfSize = other.transform.localScale.y / 2f;
		
		// Landing is only considered while falling. A block with another block above it is
		// skipped, so the agent settles on the topmost one.
		if(speedY < 0 && checkAbove(other)) {
			switch(other.gameObject.tag) {
			case "bubble":
				inAir = false;
				break;
			case "block":
				Block b = other.gameObject.GetComponent<Block>();
				if(b.hasTopBlock()) break;
				
				tmpPos = trans.position;
				// For a block at y 2 with scale 1 and an agent scale of 0.95, y becomes 2 + 0.475
				// + 0.495 = 2.97. The 0.99 leaves the agent sunk slightly into the block, so the
				// triggers keep overlapping.
				tmpPos.y = other.transform.position.y + halfSize + otherHalfSize*0.99f;
				trans.position = tmpPos;
				
				inAir = false;
				fellFromBlock = false;
				switchDirectionMidJump = false;
				speedY = 0f;
				break;
			}
		}
		if(checkBelow(other)) {
			switch(other.gameObject.tag) {
			case "top_wall":
				tmpPos = trans.position;
				// Pushed just below a top wall, with upward speed cancelled.
				tmpPos.y = other.transform.position.y - halfSize - otherHalfSize;
				trans.position = tmpPos;
				speedY = 0f;
				break;
			}
		}
		
		float halfSizeX = trans.localScale.x / 2f;
		float otherHalfSizeX = other.transform.localScale.x / 2f;
		
		if(checkRight(other)) {
			switch(other.gameObject.tag) {
			case "bubble":
				break;
			case "side_wall":
				tmpPos = trans.position;
				// The agent is set flush against the wall on its right side, and leftward movement
				// is blocked while a wall is overlapped.
				tmpPos.x = other.transform.position.x + halfSizeX + otherHalfSizeX;
				trans.position = tmpPos;
				canMoveLeft = false;
				break;
			case "block":
				Block b = other.gameObject.GetComponent<Block>();
				if(b.hasRightBlock()) break;
				// Negative when the agent's bottom is below the block's top. Standing on a block
				// at y 2 from y 2.97 gives 2.495 - 2.5, which is negative, but a block whose side
				// neighbour is filled was already skipped above.
				var d = ((trans.position.y - halfSize) - (other.transform.position.y + otherHalfSize));
				if(d < 0) {
					tmpPos = trans.position;
					tmpPos.x = other.transform.position.x + halfSizeX + otherHalfSizeX;
					trans.position = tmpPos;
					canMoveLeft = false;
	
					rightBlocks.Add(other.gameObject);
				}
				break;
			}
		}
		
		if(checkLeft(other)) {
			switch(other.gameObject.tag) {
			case "bubble":
				break;
			case "side_wall":
				tmpPos = trans.position;
				tmpPos.x = other.transform.position.x - halfSizeX - otherHalfSizeX;
				trans.position = tmpPos;
				canMoveRight = false;
				break;
			case "block":
				Block b = other.gameObject.GetComponent<Block>();
				if(b.hasLeftBlock()) break;
				var d = ((trans.position.y - halfSize) - (other.transform.position.y + otherHalfSize));
				if(d < 0) {
					tmpPos = trans.position;
					tmpPos.x = other.transform.position.x - halfSizeX - otherHalfSizeX;
					trans.position = tmpPos;
					canMoveRight = false;
				
					leftBlocks.Add(other.gameObject);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Leaving the last overlapped block makes the agent airborne; fellFromBlock marks that it
	/// walked off rather than jumped.
	/// </summary>
	public void OnTriggerExit(Collider other) {
		switch(other.gameObject.tag) {
		case "block":
			nBlocks--;
			if(nBlocks == 0) {
				if(!inAir) {
					fellFromBlock = true;
				}
				inAir = true;
			}
		
			if(leftBlocks.Contains(other.gameObject)) {
				leftBlocks.Remove(other.gameObject);
				if(leftBlocks.Count == 0)
					canMoveRight = true;
			}
			
			if(rightBlocks.Contains(other.gameObject)) {
				rightBlocks.Remove(other.gameObject);
				if(rightBlocks.Count == 0)
					canMoveLeft = true;
			}
			break;
		case "side_wall":
			nWalls--;
			// Only when no side wall is overlapped are both directions freed, and this also clears
			// any blocking left by blocks.
			if(nWalls == 0) {
				canMoveRight = true;
				canMoveLeft = true;
			}
			break;
		case "bubble":
			nBubbles--;
			break;
		}
	}
	#endregion
	
	#region AGENT STATES
	/// <summary>
	/// Returns null if the agent is already caught or cannot be caught. Otherwise it is parented to
	/// the catcher at its origin, tilted 45 degrees about z.
	/// </summary>
	public Agent setCaught(Transform catchingTrans) {
		if(isCaught()) return null;
		if(!catcheable) return null;
		
		state = AgentState.Caught;
		trans.parent = catchingTrans;
		trans.localPosition = Vector3.zero;
		trans.localEulerAngles = new Vector3(0, 0, 45f);
		
		return this;
	}
		
	/// <summary>
	/// Returns false if already alive. Otherwise it detaches the agent and restores its scale and
	/// rotation; Start and the end of a stun both go through here.
	/// </summary>
	public virtual bool setAlive() {
		if(isAlive()) return false;
	
		state = AgentState.Alive;
		trans.parent = null;
		trans.localScale = Vector3.one * agentSize * sizeMultiplier;
		trans.localEulerAngles = Vector3.zero;
		
		return true;
	}
	
	public void setDead() {
		if(isDead()) return;
		
		state = AgentState.Dead;
	}
	
	public void setInactive() {
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Clears every collision counter, block list and speed, because trigger exits are not received
	/// while the object is inactive.
	/// </summary>
	public void setActive() {
		gameObject.SetActiveRecursively(true);
		if(stunStatusGo) stunStatusGo.active = false;
		
		inAir = true;
		nBlocks = 0;
		nLeftBlocks = 0;
		nRightBlocks = 0;
		nWalls = 0;
		leftBlocks.Clear();
		rightBlocks.Clear();
		canMoveLeft = true;
		canMoveRight = true;
		speedX = 0f;
		speedY = 0f;
		nBubbles = 0;
	}
	
	public bool isCaught() {
		return state == AgentState.Caught;
	}
	
	public bool isAlive() {
		return state == AgentState.Alive;
	}
	
	public bool isDying() {
		return state == AgentState.Dying;
	}
	
	public bool isDead() {
		return state == AgentState.Dead;
	}
	
	public bool isStunned() {
		return state == AgentState.Stunned;
	}
	
	public virtual void enemyCollided(Collider other) {
	}
	
	public virtual void bonusCollided(Collider other) {
	}
	
	public virtual void playerCollided(Collider other) {
	}
	
	public virtual void checkDyingCollision(Collider other) {
	}
	
	/// <summary>
	/// Skips the invulnerability and lives checks. It restarts life so it measures time since dying
	/// began, and clears held actions so no input carries over.
	/// </summary>
	public void forceKill() {
		life = 0f;
		state = AgentState.Dying;
		transform.parent = null;
		transform.localScale = Vector3.one;
		stopGoLeft();
		stopGoRight();
		stopJump();
		stopShoot();
		Globals.soundPlayer.getSound(deathSoundName).Play();
	}
	
	/// <summary>
	/// Each accepted hit costs one life. With maxLives 3, the first two calls return false and the
	/// third kills and returns true.
	/// </summary>
	public virtual bool kill(int agentsKilledCombo) {
		if(invulnerable || isDead() || isDying()) return false;
		
		lives--;
		doLostLifeLogic();
		
		if(lives > 0) return false;
		forceKill();
		
		return true;
	}	
	
	public virtual void doLostLifeLogic() {
	}
		
	/// <summary>
	/// Only an alive agent can be stunned. A duration of 4 with stunResistence 0.25 gives 3 s, and
	/// at resistence 1 the stun ends on the next Update.
	/// </summary>
	public virtual Agent stun(float duration) {
		if(!isAlive()) return null;
		
		state = AgentState.Stunned;
		stunnedTime = duration*(1-stunResistence);
		
		stopGoRight();
		stopGoLeft();
		stopGoDown();
		stopGoUp();
		stopShoot();
		stopJump();
		
		if(stunStatusGo) stunStatusGo.active = true;
		
		return this;
	}

	public virtual Agent knockback(float knockForce, Vector3 knockDirection) {
		knockedBack = true;
		knockBackImpulse = knockDirection*knockForce;
		
		// The impulse is added to the current speeds; speedX is rebuilt from input on the next
		// Update, while speedY keeps decaying under gravity.
		speedX += knockBackImpulse.x;
		speedY += knockBackImpulse.y;
		
		return this;
	}
	
	public void removeStun() {
		if(stunStatusGo) stunStatusGo.active = false;
	}
	#endregion

	public void resetShootTime() {
		shootTime = 0f;
	}
	
	/// <summary>
	/// Anger multiplies walking, air and flying speed in Update.
	/// </summary>
	public void increaseAnger() {
		anger++;
		if(rageParticles) rageParticles.enableEmission = true;
	}
}
