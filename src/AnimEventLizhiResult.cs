/*
 * Relays a single onShowEnd call to the OnShowEnd delegate. Nothing happens while no handler is
 * assigned, and a new assignment replaces the old handler.
 */
using UnityEngine;
[AddComponentMenu("Zalretix/Event/AnimEventLizhiResult")]
public class AnimEventLizhiResult : MonoBehaviour {
    private AnimEventLizhiResult.OnShowEndDelegate delshowEnd;
    public AnimEventLizhiResult() {
    }
    public AnimEventLizhiResult.OnShowEndDelegate OnShowEnd {
        get {
            return delshowEnd;
        }
        set {
            delshowEnd = value;
        }
    }
    public void onShowEnd() {
        if (delshowEnd != null) {
            delshowEnd.Invoke();
        }
    }
    public delegate void OnShowEndDelegate();
}
