/*
 * Forwards onSelectWindow to the OnSelectWait delegate; the method and property names differ. The
 * call does nothing until a handler is assigned.
 */
using UnityEngine;
public class AnimEventStartJackpotHunter : MonoBehaviour {
    private AnimEventStartJackpotHunter.OnSelectWaitDelegate delSelectWait;
    public AnimEventStartJackpotHunter() {
    }
    public AnimEventStartJackpotHunter.OnSelectWaitDelegate OnSelectWait {
        get {
            return delSelectWait;
        }
        set {
            delSelectWait = value;
        }
    }
    public void onSelectWindow() {
        if (delSelectWait != null) {
            delSelectWait.Invoke();
        }
    }
    public delegate void OnSelectWaitDelegate();
}
