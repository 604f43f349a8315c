/// <summary>
/// Plays one horizontal-line animation for a piece. initialize instantiates the effect prefab under
/// the given parent, places it at PieceParam.vec3 and picks an Animator trigger and state from
/// nAniType. update then moves one phase per call through delay, trigger, waiting for the chosen
/// state, waiting for "Stop", and completion.
/// </summary>
public class PieceEffectHorizontal : PieceEffectBase {
    private UnityEngine.Animator anim;
    private PieceEffectHorizontal.E_Phase ePhase;
    protected readonly string ANIM_STATE_HORIZONTAL_00 = "Horizontal00";
    protected readonly string ANIM_STATE_HORIZONTAL_01 = "Horizontal01";
    protected readonly string ANIM_STATE_HORIZONTAL_02 = "Horizontal02";
    protected readonly string ANIM_STATE_HORIZONTAL_03 = "Horizontal03";
    protected readonly string ANIM_TRIGGER_HORIZONTAL_00 = "Play00";
    protected readonly string ANIM_TRIGGER_HORIZONTAL_01 = "Play01";
    protected readonly string ANIM_TRIGGER_HORIZONTAL_02 = "Play02";
    protected readonly string ANIM_TRIGGER_HORIZONTAL_03 = "Play03";
    public PieceEffectHorizontal() {
    }
    public override void initialize(UnityEngine.GameObject obj, object param) {
        base.initialize(obj, param);
        this.param = param as PieceEffectBase.PieceParam;
        prefabGo = Singleton<GUIManager>.getInstance().createPrefabForNGUI("UI/Common/04_Game/KN_04PrfPuzzleEffHorizontal", obj.transform, "Horizontal");
        prefabGo.transform.localPosition = this.param.vec3;
        anim = prefabGo.transform.Find("EffHorizontalSet").GetComponent<UnityEngine.Animator>();
        // Branches are tested in order and the first match wins. Values 1, red-rainbow and
        // red-white use variant 00; 4, blue-white and blue-rainbow use 01; the two doubles use 02;
        // and red-blue uses 03. Any other value leaves both strings empty.
        if (this.param.nAniType == 1 || this.param.nAniType == PlayWindowDeclaration.SPECIAL_RED_RAINBOW || this.param.nAniType == PlayWindowDeclaration.SPECIAL_RED_WHITE) {
            sPlayTriger = ANIM_TRIGGER_HORIZONTAL_00;
            sAniState = ANIM_STATE_HORIZONTAL_00;
        } else if (this.param.nAniType == 4 || this.param.nAniType == PlayWindowDeclaration.SPECIAL_BLUE_WHITE || this.param.nAniType == PlayWindowDeclaration.SPECIAL_BLUE_RAINBOW) {
            sPlayTriger = ANIM_TRIGGER_HORIZONTAL_01;
            sAniState = ANIM_STATE_HORIZONTAL_01;
        } else if (this.param.nAniType == PlayWindowDeclaration.SPECIAL_BLUE_DOUBLE || this.param.nAniType == PlayWindowDeclaration.SPECIAL_RED_DOUBLE) {
            sPlayTriger = ANIM_TRIGGER_HORIZONTAL_02;
            sAniState = ANIM_STATE_HORIZONTAL_02;
        } else if (this.param.nAniType == PlayWindowDeclaration.SPECIAL_RED_BLUE) {
            sPlayTriger = ANIM_TRIGGER_HORIZONTAL_03;
            sAniState = ANIM_STATE_HORIZONTAL_03;
        }
    }
    public override void finalize() {
    }
    public override void update() {
        switch (ePhase) {
        case PieceEffectHorizontal.E_Phase.DELAY:
            fTimer += UnityEngine.Time.deltaTime;
            // fTimer starts at 0 and ePhase starts at DELAY. With fDelayTime 0.5 at 60 frames per
            // second, the delay ends after about 30 updates, and the trigger fires on the call
            // after that, because START runs one update later.
            if (fTimer >= param.fDelayTime) {
                ePhase = PieceEffectHorizontal.E_Phase.START;
            }
            break;
        case PieceEffectHorizontal.E_Phase.START:
            anim.SetTrigger(sPlayTriger);
            ePhase = PieceEffectHorizontal.E_Phase.STATE_CHANGE_WAIT;
            break;
        case PieceEffectHorizontal.E_Phase.STATE_CHANGE_WAIT:
            // Waiting for the chosen state before watching for Stop matters because the trigger is
            // consumed on a later Animator update. If the controller is still sitting in Stop,
            // checking for Stop at once would end the effect immediately.
            UnityEngine.AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName(sAniState)) {
                ePhase = PieceEffectHorizontal.E_Phase.ANIM_WAIT;
            }
            break;
        case PieceEffectHorizontal.E_Phase.ANIM_WAIT:
            UnityEngine.AnimatorStateInfo stopStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (stopStateInfo.IsName(ANIM_STATE_STOP)) {
                ePhase = PieceEffectHorizontal.E_Phase.EXIT;
            }
            break;
        case PieceEffectHorizontal.E_Phase.EXIT:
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
