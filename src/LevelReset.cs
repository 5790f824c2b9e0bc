/*
 * Pressing the R key calls Globals.resetLevel once per key press.
 */
using UnityEngine;

public class LevelReset : MonoBehaviour {
    void Update() {
        if( Input.GetKeyDown("r") ) {
            Globals.resetLevel();
        }
    }
}
