/*
 * Controls one player character on top of Agent: it reads that player's axes each frame to move,
 * jump or fly and shoot, runs power-up and respawn-invulnerability timers, and plays out death.
 * initAllPlayers must size the static players array before each player's init stores itself at its
 * id, and PauseScreen and the death code walk that array. A static live-player count rises in
 * respawn and falls when a death finishes; reaching zero opens the high-score controller and posts
 * every player's results. The static getInput and getInputDiscrete helpers map a player id to its
 * input axes and are shared with the pause overlay.
 */
using UnityEngine;

public class Player : Agent
{
	/// <summary>
	/// Players currently alive across the game; when it drops to 0 the high scores are shown.
	/// </summary>
	public static int currentlyAlivePlayers = 0;

	/// <summary>
	/// Seconds the death spin plays, measured by life, which kill resets to 0.
	/// </summary>
	private const float DEATH_TIME = 2f;

	/// <summary>
	/// Seconds of blinking invulnerability given after a life is lost.
	/// </summary>
	private static float RESPAWN_TIME = 4f;

	private static Color blinkingColor = Color.white;

	public static Player[] players;

	/// <summary>
	/// Running total reported to the high-score table.
	/// </summary>
	private int enemiesKilled;

	public Scorer scorer;

	public PowerBar powerBar;

	public LifeCounter lifeCounter;

	public Extend extend;

	private bool continuousShoot = false;

	public int playerId;

	private HighScoreController hsController;

	private LevelCreator levelCreator;

	public GameObject flyBubble;

	public ParticleSystem powerUpParticles;

	/// <summary>
	/// Counts down after a lost life; while positive the player blinks.
	/// </summary>
	private float respawnInvulnerableTime;

	private PowerUpEffect powerUp;

	/// <summary>
	/// Seconds left on the active power-up; it drops below zero to end it.
	/// </summary>
	private float powerUpTime;

	/// <summary>
	/// Must run before any init, since init writes into this array by player id.
	/// </summary>
	public static void initAllPlayers()
	{
		players = new Player[StartGame.nPlayers];
	}

	// Init because Awake and Start are SHIT
	public void init(int playerId, LevelCreator levelCreator, HighScoreController hsController,
		Scorer scorer, PowerBar powerBar, LifeCounter lifeCounter, Extend extend)
	{
		this.playerId = playerId;

		// Stupid references
		this.levelCreator = levelCreator;
		this.hsController = hsController;
		this.scorer = scorer;
		this.powerBar = powerBar;
		this.lifeCounter = lifeCounter;
		this.extend = extend;

		// More init hacks
		for (int i = 0; i < lives; i++)
		{
			this.lifeCounter.addLife();
		}
		// Registers this player so static code can iterate all players; playerId must be below
		// StartGame.nPlayers.
		Player.players[playerId] = this;
	}

	/// <summary>
	/// Material slot 1 carries the body colour, slots 2 and 3 and the fly bubble get the inverse so
	/// they contrast with it.
	/// </summary>
	public override void setColor(Color color)
	{
		Renderer renderer = model.transform.Find("Renderer").renderer;

		// Optimization
		if (renderer.materials[1].color == color)
		{
			return;
		}

		color.a = colorAlpha;
		renderer.materials[1].color = color;

		// Inverted colors
		renderer.materials[2].color = invertColor(color);
		renderer.materials[3].color = invertColor(color);
		flyBubble.renderer.material.color = invertColor(color);
	}

	/// <summary>
	/// Inverts each RGB channel and forces full opacity; for example (0.2, 0.6, 1) becomes (0.8,
	/// 0.4, 0, 1).
	/// </summary>
	Color invertColor(Color col)
	{
		return new Color(1f - col.r, 1f - col.g, 1f - col.b, 1f);
	}

	// Use this for initialization
	public override void Awake()
	{
		shooting = true;

		// Arcade mode gives three lives, every other mode one.
		if (StartGame.gameMode == StartGame.GameMode.ARCADE)
		{
			maxLives = 3;
		}
		else
		{
			maxLives = 1;
		}

		base.Awake();

		turnAngle = 45;

		flyBubble.gameObject.SetActiveRecursively(false);

		powerUpParticles.enableEmission = false;

		// Correct the walking angle according to starting sides
		if (playerId == 0 || playerId == 1)
		{
			turnRight();
		}
		else
		{
			turnLeft();
		}
	}

	// Use this for initialization
	public override void Start()
	{
		base.Start();
		respawn();

		stunResistence = 0.5f;

		// Set player specific colors
		if (StartGame.playerColors != null)
		{
			setColor(StartGame.playerColors[playerId]);
			myColor = StartGame.playerColors[playerId];
		}

		// Falls back to "Player N" with N one-based, so id 0 is "Player 1".
		if (StartGame.playerName != null && StartGame.playerName[playerId] != null)
		{
			name = StartGame.playerName[playerId];
		}
		else
		{
			name = "Player " + (playerId + 1);
		}

		scorer.setPlayer(this);
	}

	// Update is called once per frame
	public override bool Update()
	{
		// PowerUp time is handled here
		if (powerUpTime > 0)
		{
			powerUpTime -= Time.deltaTime;

			if (powerUpTime < 0)
			{
				removeCurrentPowerUp();
			}
		}

		// Blinking during invulnerability upon respawn
		if (respawnInvulnerableTime > 0)
		{
			respawnInvulnerableTime -= Time.deltaTime;

			// Flips colour every quarter second: at 3.7 s, floor(14.8) = 14 is even and shows the
			// player's colour; at 3.9 s, floor(15.6) = 15 is odd and shows white.
			if (Mathf.FloorToInt(respawnInvulnerableTime * 4) % 2 == 0)
			{
				setColor(myColor);
			}
			else
			{
				setColor(blinkingColor);
			}

			// Once the timer runs out, invulnerability ends and the normal colour is restored so
			// the player does not stay white.
			if (respawnInvulnerableTime < 0)
			{
				invulnerable = false;
				setColor(myColor);
			}
		}

		// Living stuff
		if (state == AgentState.Alive)
		{
			if (getInput(playerId, AxisType.LEFT))
			{
				startGoLeft();
			}
			else
			{
				stopGoLeft();
			}

			if (getInput(playerId, AxisType.RIGHT))
			{
				startGoRight();
			}
			else
			{
				stopGoRight();
			}

			// Drop power up
			if (getInput(playerId, AxisType.DOWN))
			{
				removeCurrentPowerUp();
			}

			// While flying, UP/DOWN steer vertically; on foot UP jumps.
			if (flying)
			{
				if (getInput(playerId, AxisType.UP))
				{
					startGoUp();
				}
				else
				{
					stopGoUp();
				}

				if (getInput(playerId, AxisType.DOWN))
				{
					startGoDown();
				}
				else
				{
					stopGoDown();
				}
			}
			else
			{
				if (getInput(playerId, AxisType.UP))
				{
					startJump();
				}
				else
				{
					stopJump();
				}
			}

			// Enabling constant shooting with a keypress
			if (continuousShoot)
			{
				if (getInput(playerId, AxisType.ACTION))
				{
					startShoot();
				}
				else
				{
					stopShoot();
				}
			}
			else if (getInput(playerId, AxisType.ACTION))
			{
				startShoot();
			}
			else
			{
				stopShoot();
			}
		}

		// Player death
		if (state == AgentState.Dying)
		{
			// Spins the model a full turn per second while dying.
			model.RotateAround(Vector3.forward, 360f * Time.deltaTime);

			// Player death time
			if (life >= DEATH_TIME)
			{
				currentlyAlivePlayers--;
				Globals.soundPlayer.getSound("death").Play();

				// The last player to die triggers the game-over table, posting every player's
				// score, bubbles shot, kills and the difficulty level.
				if (currentlyAlivePlayers == 0)
				{
					hsController.gameObject.active = true;
					foreach (Player p in Player.players)
					{
						hsController.postAndShowHighScores(p.name, p.scorer.getTotalScore(), p.bubblesShot, p.enemiesKilled, Globals.difficultyMenager.difficultyLevel);
					}
				}

				levelCreator.respawn(this);
				setDead();
				nBlocks = 0;
			}
		}

		return base.Update();
	}

	public override void playerCollided(Collider other)
	{
		// A living player touching a dead one revives them.
		Player o = other.gameObject.GetComponent<Player>();

		// If the other player is dead, respawn him
		if (o.isDead())
		{
			o.respawn();
			Globals.soundPlayer.getSound("ohyeah").Play();
		}
	}

	/// <summary>
	/// Each revival counts the player back in the live-player total and hides the fly bubble.
	/// </summary>
	public void respawn()
	{
		// Handle alive/death
		setAlive();
		currentlyAlivePlayers++;
		flyBubble.SetActiveRecursively(false);
		canMoveRight = true;
		canMoveLeft = true;
	}

	public override bool setAlive()
	{
		if (!base.setAlive())
		{
			return false;
		}

		return true;
	}

	public override void enemyCollided(Collider other)
	{
		Enemy o = other.gameObject.GetComponent<Enemy>();

		// Touching a live enemy kills this player when alive; an invincible player also kills the
		// enemy.
		if (state == AgentState.Alive && o.isAlive())
		{
			kill(1);
		}

		if (invincible && o.isAlive())
		{
			o.kill(1);
		}
	}

	public override void bonusCollided(Collider other)
	{
		Bonus o = other.GetComponent<Bonus>();
		int score = o.getBonus(this);
		scorer.addScore(score);
	}

	/// <summary>
	/// On a successful kill the life timer is reset so the death spin lasts DEATH_TIME from now.
	/// </summary>
	public override bool kill(int agentsKilledCombo)
	{
		if (!base.kill(agentsKilledCombo))
		{
			return false;
		}

		life = 0;
		model.animation.Play("dying");

		return true;
	}

	public override void doLostLifeLogic()
	{
		lifeCounter.loseLife();
		Globals.soundPlayer.getSound("death").Play();
		invulnerable = true;
		// Grants RESPAWN_TIME seconds of blinking invulnerability and clears collected letters.
		respawnInvulnerableTime = RESPAWN_TIME;
		extend.reset();
	}

	/// <summary>
	/// Accumulates kills for the high-score table and forwards popped bubbles to the scorer.
	/// </summary>
	public void notifyCombo(int enemiesKilled, int bubblesPopped)
	{
		this.enemiesKilled += enemiesKilled;
		scorer.popBubblesCombo(bubblesPopped);
	}

	public void startPowerUp(PowerUpEffect newPowerUp, int duration)
	{
		// Any existing power-up is removed first so its powers are deactivated before the new ones
		// apply.
		if (powerUp != null)
		{
			removeCurrentPowerUp();
		}

		powerUp = newPowerUp;
		powerUp.activatePowers(this);
		powerUpParticles.enableEmission = true;

		// Bar and timer both use the same duration, so the bar empties as the power-up ends.
		powerBar.setFull(duration);
		Globals.soundPlayer.getSound("powerup").Play();

		powerUpTime = duration;
	}

	public void removeCurrentPowerUp()
	{
		// Safe to call every frame; it only acts when a power-up is active.
		if (powerUp != null)
		{
			powerBar.setEmpty();
			powerUp.deactivatePowers(this);
			powerUp = null;
			powerUpParticles.enableEmission = false;
		}
	}

	public void setRespawning()
	{
		flyBubble.SetActiveRecursively(true);

		// Clears the rotation left by the death spin.
		model.transform.eulerAngles = Vector3.zero;
		model.animation.Play("idle");
	}

	public void addLetter(ExtendLetterName letterName)
	{
		// Returns early once complete so extendCompleted runs only once per completion.
		if (extend.isFinished())
		{
			return;
		}

		extend.getLetter((int)letterName);

		if (extend.isFinished())
		{
			extendCompleted();
		}
	}

	public void extendCompleted()
	{
		// Pauses the game for 8 seconds and adds one life both to the counter and to lives.
		Globals.instance.pauseGame(8f);
		Globals.soundPlayer.getSound("extend").Play();
		lifeCounter.addLife();
		lives++;
	}

	public static bool getInput(int playerId, AxisType aType)
	{
		bool result = false;

		// Axis names are "P" plus the one-based player number, for example player 0 reads
		// "P1_horiz", "P1_vert", "P1_fire" and "P1_pause".
		string joyPrefix = "P" + (playerId + 1);

		switch (aType)
		{
			case AxisType.LEFT:
				float horiz = Input.GetAxis(joyPrefix + "_horiz");
				result = horiz < 0;

				// In a one-player game player 0 also accepts the P2 and P3 axes, so any of those
				// mappings controls the only player.
				if (StartGame.nPlayers == 1 && playerId == 0)
				{
					result = result || Input.GetAxis("P" + (playerId + 2) + "_horiz") < 0 || Input.GetAxis("P" + (playerId + 3) + "_horiz") < 0;
				}
				break;

			case AxisType.RIGHT:
				horiz = Input.GetAxis(joyPrefix + "_horiz");
				result = horiz > 0;

				if (StartGame.nPlayers == 1 && playerId == 0)
				{
					result = result || Input.GetAxis("P" + (playerId + 2) + "_horiz") > 0 || Input.GetAxis("P" + (playerId + 3) + "_horiz") > 0;
				}
				break;

			case AxisType.UP:
				float vertic = Input.GetAxis(joyPrefix + "_vert");
				result = vertic > 0;

				if (StartGame.nPlayers == 1 && playerId == 0)
				{
					result = result || Input.GetAxis("P" + (playerId + 2) + "_vert") > 0 || Input.GetAxis("P" + (playerId + 3) + "_vert") > 0;
				}
				break;

			case AxisType.DOWN:
				vertic = Input.GetAxis(joyPrefix + "_vert");
				result = vertic < 0;

				if (StartGame.nPlayers == 1 && playerId == 0)
				{
					result = result || Input.GetAxis("P" + (playerId + 2) + "_vert") < 0 || Input.GetAxis("P" + (playerId + 3) + "_vert") < 0;
				}
				break;

			case AxisType.ACTION:
				float fire = Input.GetAxis(joyPrefix + "_fire");
				result = fire > 0;

				if (StartGame.nPlayers == 1 && playerId == 0)
				{
					result = result || Input.GetAxis("P" + (playerId + 2) + "_fire") > 0 || Input.GetAxis("P" + (playerId + 3) + "_fire") > 0;
				}
				break;

			case AxisType.PAUSE:
				float pause = Input.GetAxis(joyPrefix + "_pause");
				result = pause > 0;

				if (StartGame.nPlayers == 1 && playerId == 0)
				{
					result = result || Input.GetAxis("P" + (playerId + 2) + "_pause") > 0 || Input.GetAxis("P" + (playerId + 3) + "_pause") > 0;
				}
				break;
		}

		return result;
	}

	private static bool[] lastAxisValues;

	/// <summary>
	/// Returns true only on the frame an input goes from released to held; each call stores the new
	/// value, so a second call for the same player and axis in one frame returns false.
	/// </summary>
	public static bool getInputDiscrete(int playerId, AxisType aType)
	{
		if (lastAxisValues == null)
		{
			// 60 slots indexed playerId * 10 + axis, so each player owns a block of 10; for
			// example player 2 uses slots 20 to 29.
			lastAxisValues = new bool[60];
		}

		bool newBVal = getInput(playerId, aType);
		bool oldBVal = getLastAxisValue(playerId, (int)aType);
		lastAxisValues[playerId * 10 + (int)aType] = newBVal;
		if (!oldBVal && newBVal)
			return true;

		return false;
	}

	/// <summary>
	/// Reads the stored previous value; getInputDiscrete must have created the array before this is
	/// called.
	/// </summary>
	public static bool getLastAxisValue(int playerId, int aTypeId)
	{
		return lastAxisValues[playerId * 10 + aTypeId];
	}
}
