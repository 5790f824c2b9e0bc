using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine editor's part: the three scenes and their prefabs, built in code with the objects,
/// names, tags, children, components and fields the scripts look up. Prefabs are built once and
/// kept across scene loads (built again after Engine.reset() destroyed them).
/// </summary>
public static class Scenes {
	// Every sound the scripts ask the SoundPlayer for: fixed names and the sfx names set below
	static readonly string[] soundNames = { "diemid", "death", "ohyeah", "powerup", "extend", "hurry", "bonus", "shoot", "pop", "explosion", "throw" };
	static readonly string[] extendLetters = { "E1", "X", "T", "E2", "N", "D" };
	static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

	public static void register() {
		Application.addScene("TitleScreen", buildTitleScreen);
		Application.addScene("Intro", buildIntro);
		Application.addScene("Level", buildLevel);
	}

	#region SCENES
	static void buildTitleScreen() {
		music("TitleMusic");
		StartGame start = new GameObject("StartGame").AddComponent<StartGame>();
		start.dummyPlayerPrefab = dummyStartPlayer();
		start.titleStyle = new GUIStyle();
		start.textStyle = new GUIStyle();
		GameObject controls = new GameObject("ControlsScreen");
		ControlsScreen screen = controls.AddComponent<ControlsScreen>();
		screen.guitexture = controls.AddComponent<GUITexture>();
		screen.titleStyle = screen.subTitleStyle = screen.textStyle = new GUIStyle();
	}

	static void buildIntro() {
		music("IntroMusic");
		new GameObject("IntroPlayerSpawner").AddComponent<IntroPlayerSpawner>().fakePlayerPrefab = introPlayer();
		new GameObject("SpawnIntroBubbles").AddComponent<SpawnIntroBubbles>().introBubblePrefab = introBubble();
		new GameObject("IntroStartGame").AddComponent<IntroStartGame>();
	}

	static void buildLevel() {
		// The camera looks at the tower (z = 0) from 20 units away; its children keep to that plane.
		GameObject cam = new GameObject("Main Camera - Persp");
		cam.transform.position = new Vector3(0, 5, -20);
		FollowCamera follow = cam.AddComponent<FollowCamera>();
		follow.smoothTarget = new GameObject("CameraTarget").transform;
		follow.bgMaterial = paint(scale(child(cam, "Background", 0, 0, 40), 60, 40, 1), rgb(0, 0, 0)).material;
		DifficultyMenager difficulty = cam.AddComponent<DifficultyMenager>();
		// Below the view: enemies falling out of it are sent two floors up
		GameObject respawner = scale(child(cam, "Respawner", 0, -14, 20), 40, 2, 4);
		respawner.AddComponent<Collider>();
		respawner.AddComponent<Respawner>();
		GameObject hurry = child(cam, "HurryUpText", -10, 0, 10);
		text(hurry, "HURRY UP!");
		paint(hurry, rgb(1, 0.2f, 0.2f));
		difficulty.hurryUpText = hurry.AddComponent<HurryUpText>();
		hurry.active = false;
		difficulty.mainMusic = music("Music");

		// Rises from below (its Start puts it at y = -20, z = 4) once the floor takes too long
		GameObject blubba = scale(new GameObject("BigBadBlubba"), 16, 10, 10);
		blubba.tag = "big_bad_blubba";
		blubba.AddComponent<Collider>();
		clips(blubba, ("Eating", 1f));
		blubba.AddComponent<BigBadBlubba>();
		difficulty.bigBlubba = blubba;

		LevelCreator level = new GameObject("Level").AddComponent<LevelCreator>();
		level.playerPrefab = playerPrefab();
		level.blockPrefab = block("Block", "block", 0.5f);
		level.wallBlockPrefab = block("WallBlock", "side_wall", 1f);
		level.blockMaterials = System.Array.ConvertAll(new[] { rgb(0.8f, 0.4f, 0.2f), rgb(0.3f, 0.6f, 0.9f), rgb(0.5f, 0.8f, 0.3f), rgb(0.7f, 0.4f, 0.8f), rgb(0.9f, 0.8f, 0.3f) },
			c => new Material { color = c });
		level.bubblePrefab = bubble<Bubble>("Bubble", rgb(0.6f, 0.9f, 1f));
		level.inBubbleProjectilePrefabs = inBubbleProjectiles();
		level.heightTextPrefab = prefab("HeightText", go => text(go, ""));
		level.enemyPrefabs = enemyPrefabs();
		level.bonusPrefab = bonus("PowerUpBonus", 50, rgb(1, 0.9f, 0.2f), invincibility());
		level.playerGuiPrefab = playerGui();
		level.bossGo = finalBoss();

		GameObject sounds = new GameObject("SoundPlayer");
		sounds.AddComponent<SoundPlayer>();
		foreach (string sound in soundNames) child(sounds, sound).AddComponent<AudioSource>();

		GameObject highScores = new GameObject("HighScoreController");
		HighScoreController hs = highScores.AddComponent<HighScoreController>();
		hs.guitexture = highScores.AddComponent<GUITexture>();
		hs.titleStyle = hs.subTitleStyle = hs.textStyle = new GUIStyle();
		GameObject pauseGo = new GameObject("PauseScreen");
		PauseScreen pause = pauseGo.AddComponent<PauseScreen>();
		pause.guitexture = child(pauseGo, "Background").AddComponent<GUITexture>();
		pause.titleStyle = pause.subTitleStyle = pause.textStyle = new GUIStyle();
		new GameObject("LevelReset").AddComponent<LevelReset>();
		// Last: its Awake finds the objects above and builds the level
		new GameObject("Globals").AddComponent<Globals>().localHsController = hs;
	}
	#endregion

	#region AGENTS
	// The enemy kinds LevelCreator draws from, one per AI class, grades spread over the 20 floors
	static GameObject[] enemyPrefabs() => new[] {
		enemy<StandingStill>("StandingStill", 1),
		enemy<RandomWalking>("RandomWalking", 2),
		enemy<RandomJumping>("RandomJumping", 4),
		enemy<AlwaysJumping>("AlwaysJumping", 5),
		enemy<SeekingWalking>("SeekingWalking", 7),
		enemy<FleeingWalking>("FleeingWalking", 8),
		enemy<RandomFlying>("RandomFlying", 10),
		enemy<AimingRunning>("AimingRunning", 11),
		enemy<RandomWalkingTrenino>("Trenino", 13, e => e.followerPrefab = e.gameObject),
		enemy<StandShooter>("StandShooter", 14, e => e.projectilePrefab = lollipop()),
		enemy<FollowShooter>("FollowShooter", 16, e => e.projectilePrefab = hammer()),
		enemy<SpawningStill>("SpawningStill", 18, e => e.spawnedEnemyPrefab = gattino()),
	};

	// The small enemy that the spawners and the boss throw out
	static GameObject gattino() => enemy<RandomJumping>("Gattino", 0, e => { e.agentSize = 0.6f; e.aiTickTime = 2; });

	static GameObject enemy<T>(string name, int grade, System.Action<T> setup = null) where T : Enemy => prefab(name, go => {
		T e = agent<T>(go, "enemy", 1f);
		e.grade = grade;
		e.bonusPrefab = fruit();
		// Sight: a wide far range and a narrow close one (untagged, so only EnemyTrigger reacts)
		sight(go, e, "SightFar", false, 14, 3);
		sight(go, e, "SightClose", true, 4, 1.5f);
		setup?.Invoke(e);
	});

	static void sight(GameObject go, Enemy e, string name, bool close, float width, float height) {
		GameObject s = scale(child(go, name), width, height, 1);
		s.AddComponent<Collider>();
		EnemyTrigger trigger = s.AddComponent<EnemyTrigger>();
		trigger.enemy = e;
		trigger.closeRange = close;
	}

	// Scene object on top of the tower; LevelCreator hides it until the floor below is reached
	static GameObject finalBoss() {
		GameObject go = new GameObject("FinalBoss");
		go.transform.position = new Vector3(0, LevelCreator.FLOOR_HEIGHT * 20 * LevelCreator.BLOCK_SIZE + 1, 0);
		FinalBoss boss = agent<FinalBoss>(go, "enemy", 2f, "spawnGattino");
		boss.grade = 19;
		boss.maxLives = 10;
		boss.bonusPrefab = fruit();
		boss.spawnedEnemyPrefab = gattino();
		go.transform.Find("Model").gameObject.AddComponent<FinalBossAnimEvents>().boss = boss;
		return go;
	}

	static GameObject playerPrefab() => prefab("Player", go => {
		Player p = agent<Player>(go, "player", 1f);
		p.projectilePrefab = bubble<Bubble>("Bubble", rgb(0.6f, 0.9f, 1f));
		p.flyBubble = paint(scale(child(go, "FlyBubble"), 1.3f, 1.3f, 1.3f), rgb(1, 1, 1)).gameObject;
		p.powerUpParticles = child(go, "PowerUpParticles").AddComponent<ParticleSystem>();
	});

	/// <summary>
	/// An agent: trigger box on the root, "Model" child with a renderer (a player's on its child
	/// "Renderer", with the four body materials) and every clip the scripts play, then Stun and
	/// RageParticles added by EnemyInstantiater as in the editor. Agent.Awake scales the root by
	/// agentSize.
	/// </summary>
	static T agent<T>(GameObject go, string tag, float size, string spawnEvent = null) where T : Agent {
		go.tag = tag;
		go.AddComponent<Collider>();
		GameObject model = child(go, "Model");
		paint(tag == "player" ? child(model, "Renderer") : model, rgb(1, 1, 1), tag == "player" ? 4 : 1);
		clips(model, ("idle", 1f), ("walking", 0.8f), ("attack", 0.3f), ("hit", 0.3f), ("dying", 2f), ("jump", 1f));
		AnimationClip spawn = new AnimationClip { length = 1f };
		if (spawnEvent != null) spawn.AddEvent(new AnimationEvent { time = 0.5f, functionName = spawnEvent });
		model.animation.AddClip(spawn, "spawn");
		T agent = go.AddComponent<T>();
		agent.agentSize = size;
		EnemyInstantiater parts = go.AddComponent<EnemyInstantiater>();
		parts.stunPrefab = prefab("Stun", s => paint(scale(child(s, "Model"), 0.5f, 0.2f, 0.5f), rgb(1, 1, 0)));
		parts.rageParticlesPrefab = prefab("RageParticles", r => r.AddComponent<ParticleSystem>());
		parts.instantiate();
		return agent;
	}
	#endregion

	#region PROJECTILES AND BONUSES
	// What a level bubble may hold: null is an empty bubble, then every item and the EXTEND letters
	static GameObject[] inBubbleProjectiles() {
		List<GameObject> list = new List<GameObject> {
			null,
			projectile<Bomb>("Bomb", rgb(0.2f, 0.2f, 0.2f), 5, b => {
				GameObject range = child(b.gameObject, "ExplosionRange");
				b.explosionCollider = range.AddComponent<SphereCollider>();
				range.AddComponent<ProjectileTrigger>().projectile = b;
				b.explosionParticles = child(b.gameObject, "Explosion").AddComponent<ParticleSystem>();
				b.dieSfxName = "explosion";
			}),
			projectile<Bouncing>("Bouncing", rgb(0.3f, 1, 0.3f), 5),
			projectile<ExplosiveNote>("ExplosiveNote", rgb(0.9f, 0.3f, 0.9f), 5),
			projectile<Fireball>("Fireball", rgb(1, 0.5f, 0), 5),
			hammer(),
			projectile<Lightning>("Lightning", rgb(1, 1, 0.4f), 5),
			lollipop(),
			projectile<Shuriken>("Shuriken", rgb(0.7f, 0.7f, 0.8f), 5),
			// Its trail clones the head droplet, as the prefab's reference to itself did
			projectile<Water>("Water", rgb(0.2f, 0.4f, 1), 5, w => w.dropletPrefab = w.gameObject),
		};
		for (int i = 0; i < extendLetters.Length; i++) {
			ExtendLetterName letter = (ExtendLetterName)i;
			list.Add(projectile<ExtendLetter>("Letter" + extendLetters[i], rgb(1, 0.9f, 0.2f), 4, l => {
				l.letterName = letter;
				text(l.transform.Find("Model").gameObject, extendLetters[(int)letter].Substring(0, 1));
			}));
		}
		return list.ToArray();
	}

	// Also the shooting enemies' weapons: they hit players too. A small sphere, as a throw starts
	// at its thrower's edge and must be clear of it.
	static GameObject lollipop() => projectile<Lollipop>("Lollipop", rgb(1, 0.5f, 0.8f), 5, null, 0.05f);
	static GameObject hammer() => projectile<Hammer>("Hammer", rgb(0.6f, 0.4f, 0.2f), 5, null, 0.05f);

	// A bubble (or the growing BigBabol): pops with particles left behind
	static GameObject bubble<T>(string name, Color color) where T : Bubble => projectile<T>(name, color, 0, b => {
		b.tag = "bubble";
		b.spawnSfxName = "shoot";
		b.dieSfxName = "pop";
		b.popParticles = child(b.gameObject, "PopParticles");
		b.popParticles.AddComponent<ParticleSystem>();
	});

	// A projectile: trigger box (or a sphere of that radius), coloured "Model" child, its weight among bubble contents
	static GameObject projectile<T>(string name, Color color, int frequency, System.Action<T> setup = null, float radius = 0) where T : Projectile => prefab(name, go => {
		if (radius > 0) go.AddComponent<SphereCollider>().radius = radius;
		else go.AddComponent<Collider>();
		paint(child(go, "Model"), color);
		T p = go.AddComponent<T>();
		p.frequency = frequency;
		setup?.Invoke(p);
	});

	// A bonus: points (and maybe a timed power-up), its "+ N" text floats up when taken
	static GameObject bonus(string name, int points, Color color, GameObject powerUp) => prefab(name, go => {
		go.tag = "bonus";
		go.AddComponent<Collider>();
		paint(child(go, "Model"), color);
		GameObject label = child(go, "BonusText");
		text(label, "");
		label.AddComponent<BonusText>();
		Bonus b = go.AddComponent<Bonus>();
		b.bonusTextGo = label;
		b.bonusPoints = points;
		b.sfxName = "bonus";
		if (powerUp) {
			b.powerUp = powerUp.GetComponent<PowerUpEffect>();
			b.powerUpDuration = 10;
		}
	});

	// What a killed enemy drops
	static GameObject fruit() => bonus("Fruit", 100, rgb(1, 0.3f, 0.3f), null);

	// The power-up asset of the floor bonus: invincible, shooting BigBabols
	static GameObject invincibility() => prefab("Invincibility", go => {
		PowerUpEffect p = go.AddComponent<PowerUpEffect>();
		p.invincible = true;
		p.projectilePrefab = bubble<BigBabol>("BigBabol", rgb(1, 0.6f, 1));
	});

	static GameObject block(string name, string tag, float size) => prefab(name, go => {
		go.tag = tag;
		scale(go, size, size, size);
		go.AddComponent<Collider>();
		GameObject model = child(go, "Model");
		paint(model, rgb(0.6f, 0.6f, 0.6f));
		if (tag == "block") go.AddComponent<Block>().model = model;
	});
	#endregion

	#region HUD AND TITLE PREFABS
	// One player's HUD, parented to the camera: the children LevelCreator looks up by name
	static GameObject playerGui() => prefab("PlayerGui", go => {
		GameObject scorer = child(go, "Scorer");
		text(scorer, "");
		scorer.AddComponent<Scorer>();
		GameObject bar = scale(child(go, "PowerBar", 0, -0.6f), 2, 0.15f, 0.1f);
		paint(bar, rgb(1, 0.8f, 0));
		bar.AddComponent<PowerBar>();
		child(go, "LifeCounter", 0, -0.9f).AddComponent<LifeCounter>().counterPrefab =
			prefab("LifeIcon", icon => paint(scale(icon, 0.15f, 0.15f, 0.15f), rgb(1, 0.3f, 0.3f)));
		GameObject extendGo = child(go, "Extend", 0, 0.6f);
		Extend extend = extendGo.AddComponent<Extend>();
		for (int i = 0; i < extendLetters.Length; i++) {
			GameObject letter = child(extendGo, extendLetters[i], -0.5f + 0.2f * i);
			text(letter, extendLetters[i].Substring(0, 1));
			typeof(Extend).GetField(extendLetters[i]).SetValue(extend, letter);
		}
	});

	public static GameObject dummyStartPlayer() => prefab("DummyStartPlayer", go => {
		DummyStartPlayer dummy = go.AddComponent<DummyStartPlayer>();
		fakePlayer(go, out dummy.playerGo, out dummy.bubbleGo);
		dummy.anim = clips(dummy.playerGo, ("idle", 1f));
	});

	static GameObject introPlayer() => prefab("IntroPlayer", go => {
		IntroPlayer player = go.AddComponent<IntroPlayer>();
		fakePlayer(go, out player.playerGo, out player.bubbleGo);
	});

	// A player look-alike: body with the four materials, inside a bubble
	static void fakePlayer(GameObject go, out GameObject body, out GameObject bubble) {
		body = child(go, "Player");
		paint(body, rgb(1, 1, 1), 4);
		bubble = scale(child(go, "Bubble"), 1.3f, 1.3f, 1.3f);
		paint(bubble, rgb(1, 1, 1));
	}

	static GameObject introBubble() => prefab("IntroBubble", go => {
		paint(go, rgb(0.6f, 0.9f, 1));
		go.AddComponent<IntroBubble>();
	});
	#endregion

	#region HELPERS
	// A prefab built once and kept (cached before it is built, so it may refer to itself)
	static GameObject prefab(string name, System.Action<GameObject> build) {
		if (cache.TryGetValue(name, out GameObject go) && go != null) return go;
		go = Engine.prefab(name);
		cache[name] = go;
		build(go);
		return go;
	}

	static GameObject child(GameObject parent, string name, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one;
		return go;
	}

	static GameObject scale(GameObject go, float x, float y, float z) {
		go.transform.localScale = new Vector3(x, y, z);
		return go;
	}

	static Renderer paint(GameObject go, Color color, int nMaterials = 1) {
		Renderer r = go.AddComponent<Renderer>();
		Material[] materials = new Material[nMaterials];
		for (int i = 0; i < nMaterials; i++) materials[i] = new Material { color = color };
		r.materials = materials;
		return r;
	}

	// Clips of these lengths; idle, walking and Eating loop, the others play once
	static Animation clips(GameObject go, params (string name, float length)[] list) {
		Animation anim = go.AddComponent<Animation>();
		foreach (var (name, length) in list) {
			WrapMode wrap = name == "idle" || name == "walking" || name == "Eating" ? WrapMode.Loop : WrapMode.Once;
			anim.AddClip(new AnimationClip { length = length, wrapMode = wrap }, name);
		}
		return anim;
	}

	static TextMesh text(GameObject go, string s) {
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = s;
		return t;
	}

	static AudioSource music(string name) {
		GameObject go = new GameObject(name);
		AudioSource source = go.AddComponent<AudioSource>();
		go.AddComponent<MuteMusic>();
		source.Play();
		return source;
	}

	static Color rgb(float r, float g, float b) => new Color(r, g, b, 1);
	#endregion
}
