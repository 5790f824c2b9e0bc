/*
 * M toggles this audio's mute, and the static flag reapplies the setting when a new instance
 * starts.
 */
using UnityEngine;

public class MuteMusic : MonoBehaviour {
    public static bool mute = false;

    void Start() {
        this.audio.mute = mute;
    }

    void Update() {
        if( Input.GetKeyDown("m") ) {
            this.audio.mute = !this.audio.mute;
            mute = !mute;
        }
    }

}
