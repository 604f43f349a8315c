/// <summary>
/// Shared state for per-piece effects. Subclasses fill sPlayTriger and sAniState in initialize,
/// count fTimer up to a delay, and finish once the Animator reaches the "Stop" state. The
/// E_StepType values match the type codes that PieceEffectManager.generateEffect switches on.
/// </summary>
public class PieceEffectBase : PuzzleEffectBase {
    protected PieceEffectBase.PieceParam param;
    protected float fTimer;
    protected readonly string ANIM_STATE_STOP = "Stop";
    protected readonly string ANIM_TRIGGER_STOP = "Stop";
    protected string sPlayTriger = string.Empty;
    protected string sAniState = string.Empty;
    public PieceEffectBase() {
    }
    public class PieceParam {
        public float fDelayTime;
        public int nAniType;
        public UnityEngine.Vector3 vec3;
        public PieceParam() {
        }
    }
    public enum E_StepType : int {
        NONE = 0,
        HORIZONTAL = 1,
        SPREAD = 2,
        CLONING = 3,
        KETTLE = 4,
        MUGCUP = 5,
    }
}
