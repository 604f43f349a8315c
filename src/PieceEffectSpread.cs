/// <summary>
/// Plays a spread animation for a piece. initialize instantiates the effect prefab under the given
/// parent at PieceParam.vec3 and picks one of two trigger-and-state pairs from nAniType. update
/// then steps through delay, trigger, waiting for the chosen state, waiting for "Stop", and
/// completion, one phase per call.
/// </summary>
public class PieceEffectSpread : PieceEffectBase {
    private UnityEngine.Animator anim;
    private PieceEffectSpread.E_Phase ePhase;
    protected readonly string ANIM_STATE_SPREAD_00 = "Spread00";
    protected readonly string ANIM_STATE_SPREAD_01 = "Spread01";
    protected readonly string ANIM_TRIGGER_SPREAD_00 = "Play00";
    protected readonly string ANIM_TRIGGER_SPREAD_01 = "Play01";
    public PieceEffectSpread() {
    }
    public static float START_DEL_COUNT = 0.8f;
    public override void initialize(UnityEngine.GameObject obj, object param) {
        base.initialize(obj, param);
        this.param = param as PieceEffectBase.PieceParam;
        prefabGo = Singleton<GUIManager>.getInstance().createPrefabForNGUI("UI/Common/04_Game/KN_04PrfPuzzleEffSpread", obj.transform, "Spread");
        prefabGo.transform.localPosition = this.param.vec3;
        anim = prefabGo.transform.Find("EffSpreadSet").GetComponent<UnityEngine.Animator>();
        // The first match wins. Value 16 and the blue-white, red-white and white-rainbow specials
        // use variant 00; the white double uses 01; any other value leaves the trigger and state
        // empty.
        if (this.param.nAniType == 16 || this.param.nAniType == PlayWindowDeclaration.SPECIAL_BLUE_WHITE || this.param.nAniType == PlayWindowDeclaration.SPECIAL_RED_WHITE || this.param.nAniType == PlayWindowDeclaration.SPECIAL_WHITE_RAINBOW) {
            sAniState = ANIM_STATE_SPREAD_00;
            sPlayTriger = ANIM_TRIGGER_SPREAD_00;
        } else if (this.param.nAniType == PlayWindowDeclaration.SPECIAL_WHITE_DOUBLE) {
            sAniState = ANIM_STATE_SPREAD_01;
            sPlayTriger = ANIM_TRIGGER_SPREAD_01;
        }
    }
    public override void finalize() {
    }
    public override void update() {
        switch (ePhase) {
        case PieceEffectSpread.E_Phase.DELAY:
            fTimer += UnityEngine.Time.deltaTime;
            // fTimer accumulates frame time starting from 0. With fDelayTime 0.2 at 30 frames per
            // second, the delay ends around the sixth update, and the trigger is set on the update
            // after that.
            if (fTimer >= param.fDelayTime) {
                ePhase = PieceEffectSpread.E_Phase.START;
            }
            break;
        case PieceEffectSpread.E_Phase.START:
            anim.SetTrigger(sPlayTriger);
            ePhase = PieceEffectSpread.E_Phase.STATE_CHANGE_WAIT;
            break;
        case PieceEffectSpread.E_Phase.STATE_CHANGE_WAIT:
            UnityEngine.AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName(sAniState)) {
                ePhase = PieceEffectSpread.E_Phase.ANIM_WAIT;
            }
            break;
        case PieceEffectSpread.E_Phase.ANIM_WAIT:
            // Completion depends on the Animator reaching the state named "Stop". If it never
            // does, bComplete stays false, and the manager keeps updating this effect.
            UnityEngine.AnimatorStateInfo stopStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (stopStateInfo.IsName(ANIM_STATE_STOP)) {
                ePhase = PieceEffectSpread.E_Phase.EXIT;
            }
            break;
        case PieceEffectSpread.E_Phase.EXIT:
            bComplete = true;
            break;
        }
    }
    public enum E_Phase : int {
        DELAY = 0,
        START = 1,
        STATE_CHANGE_WAIT = 2,
        ANIM_WAIT = 3,
        EXIT = 4,
    }
}
