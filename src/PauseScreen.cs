/*
 * Drives the in-game pause overlay that every player can open, page through and act on. Update
 * polls each player's edge-triggered input from Player.getInputDiscrete: PAUSE slides the overlay
 * in or out and flips Globals.paused, and while it is shown LEFT/RIGHT change the page, UP/DOWN
 * move a row cursor and ACTION runs that row's command. The page, cursor row, shown controls page
 * and the two volumes are kept in fields that OnGUI reads each frame to draw the text. OnGUI
 * places the whole overlay from the transform position that LerpingObject animates, so sliding the
 * object moves the drawn menu.
 */
using UnityEngine;

public class PauseScreen : LerpingObject
{
	/// <summary>
	/// The page order here is the order LEFT/RIGHT step through; COUNT is only the wrap marker and
	/// is never shown.
	/// </summary>
	public enum PauseScreenState
	{
		INSTRUCTIONS,
		CONTROLS,
		OPTIONS,
		EXIT,
		ADVICE,
		CREDITS,
		COUNT
	}

	/// <summary>
	/// Number of selectable rows per page, indexed by (int)PauseScreenState, so its order must
	/// match the enum: CONTROLS 1, OPTIONS 2, EXIT 3, and 0 for the text-only pages and COUNT.
	/// </summary>
	private int[] maxPauseSelections = new int[] { 0, 1, 2, 3, 0, 0, 0 };
	public GUIStyle titleStyle;
	public GUIStyle subTitleStyle;
	public GUIStyle textStyle;
	public GUITexture guitexture;
	/// <summary>
	/// Current page; it starts at INSTRUCTIONS, the enum's default value.
	/// </summary>
	private PauseScreenState pauseScreenState;
	/// <summary>
	/// Cursor row on the current page, which selectCurrentOption and the "&gt;" marker in OnGUI
	/// both read.
	/// </summary>
	private int pauseSelection;
	/// <summary>
	/// Which player's key list the CONTROLS page shows, cycling 0..3.
	/// </summary>
	private int playerControls;
	/// <summary>
	/// Mirrors whether the overlay was last pushed forward or pulled back; it gates all menu
	/// navigation.
	/// </summary>
	private bool isShown;

	/// <summary>
	/// Starting volumes are read from SoundPlayer's static fields when the object is created; after
	/// that these local copies are what gets shown and sent back.
	/// </summary>
	private int musicVolume = SoundPlayer.musicVolume;
	private int soundVolume = SoundPlayer.soundVolume;

	private void Awake()
	{
		// Forward position puts the overlay centred on screen and the back position one screen
		// height below, which OnGUI turns into a hidden offset.
		lerpForwardLocalPos = new Vector3(0.5f, 0.5f, 0.0f);
		lerpBackLocalPos = new Vector3(0.5f, -0.5f, 0.0f);
		lerpSpeed = 10;
		// Only the first load shows the overlay at once; clearing the flag makes later loads start
		// hidden.
		if (Globals.firstTime)
		{
			pushForward();
			Globals.firstTime = false;
		}
		else
		{
			pullBack();
		}
	}

	// Use this for initialization
	void Start()
	{
		// Moves the texture's transform to x = -0.1 with y and z at zero.
		guitexture.transform.position = -Vector3.right * 0.1f;
	}

	public override void Update()
	{
		base.Update();
		// Every player's pad is checked, so any of them can pause or drive the menu.
		foreach (Player p in Player.players)
		{
			// Toggle pause
			if (Player.getInputDiscrete(p.playerId, AxisType.PAUSE))
			{
				// Each press toggles independently, so two players pressing PAUSE in the same
				// frame cancel each other out.
				togglePos();
				Globals.paused = !Globals.paused;
			}

			// While hidden the navigation checks below are skipped, so their stored previous
			// states for getInputDiscrete are not refreshed until the overlay is shown again.
			if (!isShown)
				continue;

			// Scroll screens
			if (Player.getInputDiscrete(p.playerId, AxisType.LEFT))
			{
				changeScreenState(-1);
			}
			if (Player.getInputDiscrete(p.playerId, AxisType.RIGHT))
			{
				changeScreenState(1);
			}

			// Change screen selection
			if (Player.getInputDiscrete(p.playerId, AxisType.DOWN))
			{
				changeScreenSelection(1);
			}
			if (Player.getInputDiscrete(p.playerId, AxisType.UP))
			{
				changeScreenSelection(-1);
			}
			if (Player.getInputDiscrete(p.playerId, AxisType.ACTION))
			{
				selectCurrentOption();
			}
		}
	}

	/// <summary>
	/// Steps one page left or right and wraps at both ends: -1 from INSTRUCTIONS gives
	/// (PauseScreenState)(-1), which becomes CREDITS, and +1 from CREDITS reaches COUNT, which
	/// becomes INSTRUCTIONS.
	/// </summary>
	private void changeScreenState(int dir)
	{
		pauseScreenState = pauseScreenState + dir;
		if (pauseScreenState == (PauseScreenState)(-1))
		{
			pauseScreenState = PauseScreenState.CREDITS;
		}
		if (pauseScreenState == PauseScreenState.COUNT)
		{
			pauseScreenState = PauseScreenState.INSTRUCTIONS;
		}
		// The cursor is reset so a row index from the previous page never carries over to a page
		// with fewer rows.
		pauseSelection = 0;
	}

	/// <summary>
	/// Moves the cursor one row and clamps it instead of wrapping: on EXIT (3 rows) a DOWN from row
	/// 2 gives 3, which equals the count and is set back to 2; an UP from row 0 gives -1 and is set
	/// back to 0.
	/// </summary>
	private void changeScreenSelection(int dir)
	{
		pauseSelection += dir;
		if (pauseSelection == -1)
		{
			pauseSelection = 0;
		}
		if (pauseSelection == maxPauseSelections[(int)pauseScreenState])
		{
			pauseSelection = maxPauseSelections[(int)pauseScreenState] - 1;
		}
	}

	/// <summary>
	/// Runs the command under the cursor; pages without a case, and rows without a case, do nothing
	/// on ACTION.
	/// </summary>
	private void selectCurrentOption()
	{
		switch (pauseScreenState)
		{
			// EXIT rows in drawn order: 0 restart level, 1 go to title, 2 quit the application.
			case PauseScreenState.EXIT:
				switch (pauseSelection)
				{
					case 0:
						Globals.resetLevel();
						break;
					case 1:
						Globals.goToTitle();
						break;
					case 2:
						Application.Quit();
						break;
				}
				break;
			// OPTIONS rows: 0 steps the sound volume, 1 steps the music volume.
			case PauseScreenState.OPTIONS:
				switch (pauseSelection)
				{
					case 0:
						increaseSoundVolume();
						break;
					case 1:
						increaseMusicVolume();
						break;
				}
				break;
			// CONTROLS has one row, which pages to the next player's key list.
			case PauseScreenState.CONTROLS:
				switch (pauseSelection)
				{
					case 0:
						nextPlayerControls();
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Volume steps up by one and wraps past 10 back to 0, so repeated presses cycle 0..10; for
	/// example 10 becomes 11, which is reset to 0, before being passed to the sound player.
	/// </summary>
	public void increaseSoundVolume()
	{
		soundVolume += 1;
		if (soundVolume > 10)
			soundVolume = 0;

		Globals.soundPlayer.setSoundVolume(soundVolume);
	}

	/// <summary>
	/// Same 0..10 cycle as the sound volume, applied to music.
	/// </summary>
	public void increaseMusicVolume()
	{
		musicVolume += 1;
		if (musicVolume > 10)
			musicVolume = 0;

		Globals.soundPlayer.setMusicVolume(musicVolume);
	}

	/// <summary>
	/// Cycles 0..3, one value per player key list drawn on the CONTROLS page; 3 wraps to 0.
	/// </summary>
	public void nextPlayerControls()
	{
		playerControls += 1;
		if (playerControls > 3)
			playerControls = 0;
	}

	/// <summary>
	/// Keeps isShown in step with the slide-out so navigation stops as soon as the overlay starts
	/// leaving.
	/// </summary>
	public override void pullBack()
	{
		base.pullBack();
		isShown = false;
	}

	/// <summary>
	/// Keeps isShown in step with the slide-in so navigation works while the overlay arrives.
	/// </summary>
	public override void pushForward()
	{
		base.pushForward();
		isShown = true;
	}

	//GUI
	private void OnGUI()
	{
		// Converts the animated position into a pixel offset for the whole overlay: at (0.5, 0.5)
		// the offset is (0, 0), while at y = -0.5 it is Screen.height - (-0.5 * Screen.height) -
		// Screen.height / 2 = Screen.height, one full screen below the visible area.
		Rect mainArea = new Rect(transform.position.x * Screen.width - Screen.width / 2, Screen.height - (transform.position.y * Screen.height) - Screen.height / 2, Screen.width, Screen.height);

		// Everything after this is drawn relative to mainArea, so all later rectangles move with
		// the slide.
		GUI.BeginGroup(mainArea);

		// Layout is a 400x200 box centred in the screen; text rows are 280 wide, the title row 40
		// high and each text row 22 high.
		int width = 400;
		int height = 200;
		int contentWidth = 280;
		int titleFontSize = 40;
		int textFontSize = 22;
		// Running y cursor inside the box, advanced after each label so rows stack downward.
		int contentPosY = 0;

		// Screen seleciton buttons
		GUI.Label(new Rect(mainArea.width/2 - width/2*0.8f, mainArea.height/2 - height/2, titleFontSize, titleFontSize), "<", titleStyle);
		// The arrow hints sit at 80% of the half box width from centre, 160 px each side; the
		// right one is shifted back by its own 40 px width so both sit inside the same span.
		GUI.Label(new Rect(mainArea.width/2 + width/2*0.8f - titleFontSize, mainArea.height/2 - height/2, titleFontSize, titleFontSize), ">", titleStyle);

		// Inner group is the centred 400x200 content box; content rows start at x = 200 - 140 = 60
		// inside it.
		GUI.BeginGroup(new Rect(mainArea.width / 2 - width / 2, mainArea.height / 2 - height / 2, width, height));
		switch (pauseScreenState)
		{
			case PauseScreenState.INSTRUCTIONS:

				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, titleFontSize), "WELCOME:", titleStyle);
				contentPosY += titleFontSize;

				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "This is BULLA BOLLA!", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Get to the top of the tower!", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "It gets harder as you go up!", subTitleStyle);
				contentPosY += textFontSize;
				// Blank label adds an empty row of spacing between text blocks.
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Press RIGHT for controls", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "and more options", subTitleStyle);
				contentPosY += textFontSize;
				break;

			case PauseScreenState.CONTROLS:
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, titleFontSize), "CONTROLS:", titleStyle);
				contentPosY += titleFontSize;

				// Shows the key list chosen by playerControls, which ACTION on this page cycles.
				switch (playerControls)
				{
					case 0:
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Player 1", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Left: A", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Right: D", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Jump: W", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Shoot: Spacebar", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Drop power-up: S", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Pause: Escape", subTitleStyle);
						contentPosY += textFontSize;
						break;
					case 1:
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Player 2", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Left: Arrow Left", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Right: Arrow Right", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Jump: Arrow Up", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Shoot: Ctrl", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Drop power-up: Arrow Down", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Pause: Backspace", subTitleStyle);
						contentPosY += textFontSize;
						break;
					case 2:
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Player 3", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Left: Joy Left", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Right: Joy Right", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Jump: Joy Up", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Shoot: Joy Button 0", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Drop power-up: Joy Down", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Pause: Joy Button 4", subTitleStyle);
						contentPosY += textFontSize;
						break;
					case 3:
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Player 4", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Left: Joy Left", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Right: Joy Right", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Jump: Joy Up", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Shoot: Joy Button 0", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Drop power-up: Joy Down", subTitleStyle);
						contentPosY += textFontSize;
						GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Pause: Joy Button 4", subTitleStyle);
						contentPosY += textFontSize;
						break;
				}

				// Cursor marker sits on row pauseSelection under the title: y = 40 + 22 *
				// pauseSelection, so row 0 is at 40, directly under the title.
				GUI.Label(new Rect(width / 2 - contentWidth / 2, titleFontSize + textFontSize * pauseSelection, textFontSize, textFontSize), ">", subTitleStyle);
				break;

			case PauseScreenState.EXIT:
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, titleFontSize), "GAME:", titleStyle);
				contentPosY += titleFontSize;

				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Restart level", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Main menu", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Exit game", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "(P.S: you can also press R", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "to restart during the game!)", subTitleStyle);
				contentPosY += textFontSize;
				// With three rows, the cursor lands at y 40, 62 or 84, matching Restart, Main menu
				// and Exit game, which are the rows selectCurrentOption maps to 0, 1 and 2.
				GUI.Label(new Rect(width / 2 - contentWidth / 2, titleFontSize + textFontSize * pauseSelection, textFontSize, textFontSize), ">", subTitleStyle);
				break;

			case PauseScreenState.OPTIONS:
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, titleFontSize), "OPTIONS:", titleStyle);
				contentPosY += titleFontSize;

				// The volume shown is the local copy changed by increaseSoundVolume and
				// increaseMusicVolume.
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Sound volume: " + soundVolume, subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Music volume: " + musicVolume, subTitleStyle);
				contentPosY += textFontSize;
				// Row 0 points at sound and row 1 at music, matching the OPTIONS cases in
				// selectCurrentOption.
				GUI.Label(new Rect(width / 2 - contentWidth / 2, titleFontSize + textFontSize * pauseSelection, textFontSize, textFontSize), ">", subTitleStyle);
				break;

			// Text-only page; with a row count of 0 it draws no cursor and ACTION does nothing
			// here.
			case PauseScreenState.CREDITS:
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, titleFontSize), "CREDITS:", titleStyle);
				contentPosY += titleFontSize;

				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "A game by", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Lantern Fox Studio", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Thanks for playing!", subTitleStyle);
				contentPosY += textFontSize;

				break;
			// Text-only page like CREDITS: no cursor and no ACTION handling.
			case PauseScreenState.ADVICE:
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, titleFontSize), "ADVICE:", titleStyle);
				contentPosY += titleFontSize;

				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Keep pressing JUMP to", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "bump on Bubbles!", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "The more monsters you", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "kill in a single combo,", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "the more points you get!", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Do NOT waste time!", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "The Big Bad Blubba awaits!", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "", subTitleStyle);
				contentPosY += textFontSize;
				GUI.Label(new Rect(width / 2 - contentWidth / 2, contentPosY, contentWidth, textFontSize), "Have fun!", subTitleStyle);
				contentPosY += textFontSize;
				break;
		}
		// Closes the inner content box; each BeginGroup needs a matching EndGroup.
		GUI.EndGroup();

		// Closes the outer group that carries the slide offset.
		GUI.EndGroup();
	}
}
