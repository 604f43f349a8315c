/// <summary>
/// Base for frame-driven effects: call initialize once, call update each frame until IsComplete
/// turns true, then call finalize. The default methods do nothing.
/// </summary>
public abstract class PuzzleEffectBase {
    protected bool bComplete;
    protected bool bInitialize;
    public UnityEngine.GameObject prefabGo;
    protected PuzzleEffectBase() {
    }
    public bool IsComplete {
        get {
            return bComplete;
        }
    }
    public virtual void initialize(UnityEngine.GameObject obj, object param) {
    }
    public virtual void finalize() {
    }
    public virtual void update() {
    }
}
