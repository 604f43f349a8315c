/// <summary>
/// Runs a rainbow-line effect over a list of pieces as a four-phase machine that advances one phase
/// per update call. It waits for fDelayTime, starts a line on every piece from the effect object
/// toward CloningParam.obj, ticks each piece until its bEffect flag drops, and then reports
/// completion. The piece list is the caller's own CloningParam.aryPiece, and finished pieces are
/// removed from it.
/// </summary>
public class PieceEffectCloning : PieceEffectBase {
    private System.Collections.Generic.List<PeaceObj> aryPiece;
    private PieceEffectCloning.E_Phase ePhase;
    private PieceEffectCloning.CloningParam cParam;
    private UnityEngine.GameObject gmObj;
    public PieceEffectCloning() {
    }
    public override void initialize(UnityEngine.GameObject obj, object param) {
        base.initialize(obj, param);
        gmObj = obj;
        // A param that is not a CloningParam leaves cParam null, and the next line then throws.
        cParam = param as PieceEffectCloning.CloningParam;
        aryPiece = cParam.aryPiece;
    }
    public override void finalize() {
    }
    public override void update() {
        switch (ePhase) {
        case PieceEffectCloning.E_Phase.DELAY:
            fTimer += UnityEngine.Time.deltaTime;
            if (fTimer >= cParam.fDelayTime) {
                ePhase = PieceEffectCloning.E_Phase.START;
            }
            break;
        case PieceEffectCloning.E_Phase.START:
            if (aryPiece != null) {
                foreach (PeaceObj piece in aryPiece) {
                    piece.setRainbowLine(gmObj, cParam.obj);
                }
            }
            ePhase = PieceEffectCloning.E_Phase.ANIM_WAIT;
            break;
        case PieceEffectCloning.E_Phase.ANIM_WAIT:
            bool bRunning = true;
            if (aryPiece != null) {
                // Decrementing i after RemoveAt keeps the loop from skipping the piece that slides
                // into the freed slot. With three pieces where the first finishes, i goes back to
                // 0, and the former second piece is checked next.
                for (int i = 0; i < aryPiece.Count; i++) {
                    aryPiece[i].updateRainbowEff();
                    if (!aryPiece[i].bEffect) {
                        aryPiece.RemoveAt(i);
                        i--;
                    }
                }
                if (aryPiece.Count <= 0) {
                    bRunning = false;
                }
            } else {
                bRunning = false;
            }
            if (!bRunning) {
                ePhase = PieceEffectCloning.E_Phase.EXIT;
            }
            break;
        case PieceEffectCloning.E_Phase.EXIT:
            bComplete = true;
            break;
        }
    }
    public class CloningParam {
        public float fDelayTime;
        public int nAniType;
        public PeaceObj obj;
        public System.Collections.Generic.List<PeaceObj> aryPiece;
        public CloningParam() {
        }
    }
    public enum E_Phase : int {
        DELAY = 0,
        START = 1,
        ANIM_WAIT = 2,
        EXIT = 3,
    }
}
