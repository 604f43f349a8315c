/*
 * Relays onAnimEnd and onStopReel to their assigned delegates, doing nothing while a delegate is
 * null. When onPlayJingle is called, it plays a fixed jingle.
 */
using UnityEngine;
public class AnimEventResultJackpotHunter : MonoBehaviour {
    private AnimEventResultJackpotHunter.OnAnimEndDelegate delAnimEnd;
    private AnimEventResultJackpotHunter.OnStopReelDelegate delStopReel;
    public AnimEventResultJackpotHunter() {
    }
    public AnimEventResultJackpotHunter.OnAnimEndDelegate OnAnimEnd {
        get {
            return delAnimEnd;
        }
        set {
            delAnimEnd = value;
        }
    }
    public AnimEventResultJackpotHunter.OnStopReelDelegate OnStopReel {
        get {
            return delStopReel;
        }
        set {
            delStopReel = value;
        }
    }
    /// <summary>
    /// Plays jingle 4 through the SoundManager singleton, passing fixed further arguments.
    /// </summary>
    public void onPlayJingle(int nId) {
        Singleton<SoundManager>.getInstance().playJingle(4, false, -1, true);
    }
    public void onAnimEnd() {
        if (delAnimEnd != null) {
            delAnimEnd.Invoke();
        }
    }
    /// <summary>
    /// Assigning OnStopReel again replaces the earlier handler, so only the latest one runs here.
    /// </summary>
    public void onStopReel() {
        if (delStopReel != null) {
            delStopReel.Invoke();
        }
    }
    public delegate void OnAnimEndDelegate();
    public delegate void OnStopReelDelegate();
}
