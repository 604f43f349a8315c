/*
 * Relays six argument-less calls to delegates assigned through properties, one delegate per call.
 * An unassigned delegate makes its call do nothing, and each property assignment replaces the
 * previous handler. Method and property names differ, so the pairs are: onJumpEnd to OnJumpEnd,
 * onPunchRendaHit to OnRendaHit, onPunchRendaStart to OnRendaStart, onPunchRendaEnd to OnRendaEnd,
 * onPunchHitting to OnPunchHit and onAnimEnd to OnAnimEnd.
 */
using UnityEngine;
[AddComponentMenu("Zalretix/Event/AnimEventMolly")]
public class AnimEventMolly : MonoBehaviour {
    private AnimEventMolly.OnJumpEndDelegate delJumpEnd;
    private AnimEventMolly.OnStartRendaDelegate delStartRenda;
    private AnimEventMolly.OnEndRendaDelegate delEndRenda;
    /// <summary>
    /// Backs OnPunchHit and is fired by onPunchHitting, not by a method named after the property.
    /// </summary>
    private AnimEventMolly.OnPunchHitDelegate delHit;
    private AnimEventMolly.OnAnimEndDelegate delAnimEnd;
    /// <summary>
    /// Backs OnRendaHit and is fired by onPunchRendaHit.
    /// </summary>
    private AnimEventMolly.OnRendaHitDelegate delRendaHit;
    public AnimEventMolly() {
    }
    public AnimEventMolly.OnJumpEndDelegate OnJumpEnd {
        get {
            return delJumpEnd;
        }
        set {
            delJumpEnd = value;
        }
    }
    public AnimEventMolly.OnRendaHitDelegate OnRendaHit {
        get {
            return delRendaHit;
        }
        set {
            delRendaHit = value;
        }
    }
    public AnimEventMolly.OnStartRendaDelegate OnRendaStart {
        get {
            return delStartRenda;
        }
        set {
            delStartRenda = value;
        }
    }
    public AnimEventMolly.OnEndRendaDelegate OnRendaEnd {
        get {
            return delEndRenda;
        }
        set {
            delEndRenda = value;
        }
    }
    public AnimEventMolly.OnPunchHitDelegate OnPunchHit {
        get {
            return delHit;
        }
        set {
            delHit = value;
        }
    }
    public AnimEventMolly.OnAnimEndDelegate OnAnimEnd {
        get {
            return delAnimEnd;
        }
        set {
            delAnimEnd = value;
        }
    }
    public void onJumpEnd() {
        if (delJumpEnd != null) {
            delJumpEnd.Invoke();
        }
    }
    /// <summary>
    /// Callers reach this through the name onPunchRendaHit; the handler that runs is whatever was
    /// last assigned to OnRendaHit.
    /// </summary>
    public void onPunchRendaHit() {
        if (delRendaHit != null) {
            delRendaHit.Invoke();
        }
    }
    public void onPunchRendaStart() {
        if (delStartRenda != null) {
            delStartRenda.Invoke();
        }
    }
    public void onPunchRendaEnd() {
        if (delEndRenda != null) {
            delEndRenda.Invoke();
        }
    }
    public void onPunchHitting() {
        if (delHit != null) {
            delHit.Invoke();
        }
    }
    public void onAnimEnd() {
        if (delAnimEnd != null) {
            delAnimEnd.Invoke();
        }
    }
    public delegate void OnAnimEndDelegate();
    public delegate void OnEndRendaDelegate();
    public delegate void OnJumpEndDelegate();
    public delegate void OnPunchHitDelegate();
    public delegate void OnRendaHitDelegate();
    public delegate void OnStartRendaDelegate();
}
