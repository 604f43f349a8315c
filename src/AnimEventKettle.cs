/*
 * Forwards three argument-less calls, onKettleBound, onKettleClush and onAnimEnd, to delegates
 * that other code assigns through the matching properties. Each call does nothing while its
 * delegate is null. Assigning a property replaces the previous handler rather than adding to it,
 * so only the last assignee is notified.
 */
using UnityEngine;
/// <summary>
/// Lists the component in the Add Component menu under this path.
/// </summary>
[AddComponentMenu("Zalretix/Event/AnimEventKettle")]
public class AnimEventKettle : MonoBehaviour {
    private AnimEventKettle.OnKettleBoundDelegate delkettkeBound;
    private AnimEventKettle.OnKettleClushDelegate delKettleClush;
    private AnimEventKettle.OnAnimEndDelegate delAnimEnd;
    public AnimEventKettle() {
    }
    public AnimEventKettle.OnKettleBoundDelegate OnKettleBound {
        get {
            return delkettkeBound;
        }
        set {
            delkettkeBound = value;
        }
    }
    public AnimEventKettle.OnKettleClushDelegate OnKettleClush {
        get {
            return delKettleClush;
        }
        set {
            delKettleClush = value;
        }
    }
    public AnimEventKettle.OnAnimEndDelegate OnAnimEnd {
        get {
            return delAnimEnd;
        }
        set {
            delAnimEnd = value;
        }
    }
    public void onKettleBound() {
        if (delkettkeBound != null) {
            delkettkeBound.Invoke();
        }
    }
    public void onKettleClush() {
        if (delKettleClush != null) {
            delKettleClush.Invoke();
        }
    }
    public void onAnimEnd() {
        if (delAnimEnd != null) {
            delAnimEnd.Invoke();
        }
    }
    public delegate void OnAnimEndDelegate();
    public delegate void OnKettleBoundDelegate();
    public delegate void OnKettleClushDelegate();
}
