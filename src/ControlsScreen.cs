/*
 * Full-screen overlay that lists the key bindings and removes itself when Return is pressed. Start
 * centres the 512-pixel texture, and OnGUI lays out the text on each GUI pass.
 */
using UnityEngine;

public class ControlsScreen : MonoBehaviour {
	
	// GUI string settings
	public GUIStyle titleStyle;
	public GUIStyle subTitleStyle;
	public GUIStyle textStyle;
	
	public GUITexture guitexture;
	
	void Awake() {
	}
	
	void Start() {
		// A 512x512 inset offset by -256 on both axes puts the texture's centre on the
		// GUITexture's anchor point.
		Rect pixelInset = new Rect(-512f/2f, -512f/2f, 512f, 512f);
		guitexture.pixelInset = pixelInset;
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Return)) {
			// Destroying the whole GameObject also ends OnGUI, so the list is no longer drawn
			// afterwards.
			Destroy(gameObject);
		}
	}
	
	void OnGUI() {
		// Flexible space before and after the rows centres the block vertically. Each row has
		// flexible space on both sides to centre it, and the fixed widths of 200 and 80 keep the
		// action and key columns aligned.
		GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, Screen.height));
		GUILayout.FlexibleSpace();
		//----------------------------------------------------------
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("CONTROLS:", titleStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Left:", subTitleStyle, GUILayout.Width(200));
		GUILayout.Label("A", subTitleStyle, GUILayout.Width(80));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Right:", subTitleStyle, GUILayout.Width(200));
		GUILayout.Label("D", subTitleStyle, GUILayout.Width(80));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Jump:", subTitleStyle, GUILayout.Width(200));
		GUILayout.Label("W", subTitleStyle, GUILayout.Width(80));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Shoot:", subTitleStyle, GUILayout.Width(200));
		GUILayout.Label("Spacebar", subTitleStyle, GUILayout.Width(80));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Drop Power-up:", subTitleStyle, GUILayout.Width(200));
		GUILayout.Label("S", subTitleStyle, GUILayout.Width(80));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Restart level:", subTitleStyle, GUILayout.Width(200));
		GUILayout.Label("R", subTitleStyle, GUILayout.Width(80));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		//----------------------------------------------------------
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
}
