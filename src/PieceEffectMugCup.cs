/// <summary>
/// Plays a mug-break animation for a piece. initialize instantiates the effect prefab under the
/// given parent at MupCupParam.vec3 and fixes the trigger "Play" and the state name. update then
/// moves one phase per call through delay, trigger, waiting for that state, waiting for "Stop", and
/// completion.
/// </summary>
public class PieceEffectMugCup : PieceEffectBase {
    private UnityEngine.Animator anim;
    private PieceEffectMugCup.E_PhaseMupCup ePhase;
    private PieceEffectMugCup.MupCupParam mParam;
    protected readonly string ANIM_STATE_MUGCUP = "PuzzleEffGmkMug00";
    protected readonly string ANIM_TRIGGER_MUGCUP = "Play";
    public PieceEffectMugCup() {
    }
    public override void initialize(UnityEngine.GameObject obj, object param) {
        base.initialize(obj, param);
        // Settings come from mParam. A param of another type leaves mParam null, and the following
        // lines then throw.
        mParam = param as PieceEffectMugCup.MupCupParam;
        prefabGo = Singleton<GUIManager>.getInstance().createPrefabForNGUI("UI/Common/04_Game/KN_04PrfPuzzleEffGmkMugBreak", obj.transform, "MugCup");
        prefabGo.transform.localPosition = mParam.vec3;
        anim = prefabGo.transform.Find("EffGmkMugBreakSet").GetComponent<UnityEngine.Animator>();
        sAniState = ANIM_STATE_MUGCUP;
        sPlayTriger = ANIM_TRIGGER_MUGCUP;
    }
    public override void finalize() {
    }
    public override void update() {
        switch (ePhase) {
        case PieceEffectMugCup.E_PhaseMupCup.DELAY:
            fTimer += UnityEngine.Time.deltaTime;
            // With fDelayTime 0, the first update already moves to START, and the trigger fires on
            // the second update.
            if (fTimer >= mParam.fDelayTime) {
                ePhase = PieceEffectMugCup.E_PhaseMupCup.START;
            }
            break;
        case PieceEffectMugCup.E_PhaseMupCup.START:
            anim.SetTrigger(sPlayTriger);
            ePhase = PieceEffectMugCup.E_PhaseMupCup.STATE_CHANGE_WAIT;
            break;
        case PieceEffectMugCup.E_PhaseMupCup.STATE_CHANGE_WAIT:
            // The named state must be reached before Stop is watched; otherwise an Animator still
            // resting in Stop would end the effect on the first check.
            UnityEngine.AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName(sAniState)) {
                ePhase = PieceEffectMugCup.E_PhaseMupCup.ANIM_WAIT;
            }
            break;
        case PieceEffectMugCup.E_PhaseMupCup.ANIM_WAIT:
            UnityEngine.AnimatorStateInfo stopStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (stopStateInfo.IsName(ANIM_STATE_STOP)) {
                ePhase = PieceEffectMugCup.E_PhaseMupCup.EXIT;
            }
            break;
        case PieceEffectMugCup.E_PhaseMupCup.EXIT:
            bComplete = true;
            break;
        }
    }
    public class MupCupParam {
        public float fDelayTime;
        public UnityEngine.Vector3 vec3;
        public MupCupParam() {
        }
    }
    public enum E_PhaseMupCup : int {
        DELAY = 0,
        START = 1,
        STATE_CHANGE_WAIT = 2,
        ANIM_WAIT = 3,
        EXIT = 4,
    }
}
