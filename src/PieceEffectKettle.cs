/// <summary>
/// Plays a kettle animation at KettleParam.vec3 under the given parent, then flies the prefab along
/// a Bezier curve, and only after that reports completion. update moves one phase per call through
/// delay, trigger, waiting for the "Kettle" state and waiting for "Stop". The flight starts from
/// ANIM_WAIT, and FLY_ANIM_WAIT idles until BezieObj's arrival callback sets EXIT, so the effect
/// finishes only if that callback fires.
/// </summary>
public class PieceEffectKettle : PieceEffectBase {
    private UnityEngine.Animator anim;
    private PieceEffectKettle.E_Phase ePhase;
    private PieceEffectKettle.KettleParam kParam;
    protected readonly string ANIM_STATE_KETTLE = "Kettle";
    protected readonly string ANIM_TRIGGER_KETTLE = "Play";
    public PieceEffectKettle() {
    }
    public override void initialize(UnityEngine.GameObject obj, object param) {
        base.initialize(obj, param);
        // Settings are read from kParam rather than the base param field. A param of another type
        // leaves kParam null, and the lines below then throw.
        kParam = param as PieceEffectKettle.KettleParam;
        prefabGo = Singleton<GUIManager>.getInstance().createPrefabForNGUI("UI/Common/04_Game/KN_04PrfPuzzleEffGmkKettle", obj.transform, "Kettle");
        prefabGo.transform.localPosition = kParam.vec3;
        anim = prefabGo.transform.Find("EffGmkKettleSet").GetComponent<UnityEngine.Animator>();
        sAniState = ANIM_STATE_KETTLE;
        sPlayTriger = ANIM_TRIGGER_KETTLE;
    }
    public override void finalize() {
    }
    public override void update() {
        switch (ePhase) {
        case PieceEffectKettle.E_Phase.DELAY:
            fTimer += UnityEngine.Time.deltaTime;
            if (fTimer >= kParam.fDelayTime) {
                ePhase = PieceEffectKettle.E_Phase.START;
            }
            break;
        case PieceEffectKettle.E_Phase.START:
            anim.SetTrigger(sPlayTriger);
            ePhase = PieceEffectKettle.E_Phase.STATE_CHANGE_WAIT;
            break;
        case PieceEffectKettle.E_Phase.STATE_CHANGE_WAIT:
            UnityEngine.AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName(sAniState)) {
                ePhase = PieceEffectKettle.E_Phase.ANIM_WAIT;
            }
            break;
        case PieceEffectKettle.E_Phase.ANIM_WAIT:
            UnityEngine.AnimatorStateInfo stopStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (stopStateInfo.IsName(ANIM_STATE_STOP)) {
                startKettleTweenDestroy();
                ePhase = PieceEffectKettle.E_Phase.FLY_ANIM_WAIT;
            }
            break;
        case PieceEffectKettle.E_Phase.FLY_ANIM_WAIT:
            break;
        case PieceEffectKettle.E_Phase.EXIT:
            bComplete = true;
            break;
        }
    }
    public void startKettleTweenDestroy() {
        UnityEngine.Vector3 basePos = kParam.vec3;
        // Puts the mover on the effect prefab itself and registers the arrival handler before
        // setup is called.
        BezieObj bezier = prefabGo.gameObject.AddComponent<BezieObj>();
        bezier.OnArrival = new BezieObj.OnArriveDelegate(collBackKettleTweenDestroyEnd);
        UnityEngine.Vector3 startPos = basePos;
        UnityEngine.Vector3 endPos = new UnityEngine.Vector3(500f, 1000f, 0f);
        // The control points bend the curve. With vec3 (100, 200, 0), the path leaves toward (40,
        // 210), approaches from (500, 970) and ends at the fixed point (500, 1000).
        UnityEngine.Vector3 controlStart = new UnityEngine.Vector3(startPos.x - 60f, startPos.y + 10f, 0f);
        UnityEngine.Vector3 controlEnd = new UnityEngine.Vector3(endPos.x, endPos.y - 30f, 0f);
        bezier.setup(startPos, endPos, controlStart, controlEnd, 0.3f, 0f);
    }
    /// <summary>
    /// This is the only way the effect leaves FLY_ANIM_WAIT.
    /// </summary>
    private void collBackKettleTweenDestroyEnd(UnityEngine.GameObject go, object param) {
        ePhase = PieceEffectKettle.E_Phase.EXIT;
    }
    public class KettleParam {
        public float fDelayTime;
        public UnityEngine.Vector3 vec3;
        public System.Collections.Generic.List<PeaceObj> aryPiece;
        public KettleParam() {
        }
    }
    public enum E_Phase : int {
        DELAY = 0,
        START = 1,
        STATE_CHANGE_WAIT = 2,
        ANIM_WAIT = 3,
        FLY_ANIM_WAIT = 4,
        EXIT = 5,
    }
}
