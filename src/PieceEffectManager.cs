/// <summary>
/// Creates piece effects by numeric type and drives them every frame until they finish.
/// generateEffect builds and initializes the effect for the given AniParam and queues it.
/// updateEffect, called repeatedly, updates every queued effect; when one completes, it calls
/// finalize, passes the effect's prefabGo and type to delEffectFin, and drops the entry.
/// checkEffect reports whether an effect of a given type is still queued.
/// </summary>
public class PieceEffectManager {
    private System.Collections.Generic.List<PieceEffectManager.AniParam> aryParam;
    public PieceEffectManager() {
    }
    public void generateEffect(PieceEffectManager.AniParam param, UnityEngine.GameObject prefabGo, object obParam) {
        if (aryParam == null) {
            aryParam = new System.Collections.Generic.List<PieceEffectManager.AniParam>();
        }
        param.currentEffect = null;
        // Codes 1 to 5 match PieceEffectBase.E_StepType. Any other type leaves currentEffect null,
        // and the param is not queued.
        switch (param.type) {
        case 1:
            param.currentEffect = new PieceEffectHorizontal();
            param.currentEffect.initialize(prefabGo, obParam);
            break;
        case 2:
            param.currentEffect = new PieceEffectSpread();
            param.currentEffect.initialize(prefabGo, obParam);
            break;
        case 3:
            param.currentEffect = new PieceEffectCloning();
            param.currentEffect.initialize(prefabGo, obParam);
            break;
        case 4:
            param.currentEffect = new PieceEffectKettle();
            param.currentEffect.initialize(prefabGo, obParam);
            break;
        case 5:
            param.currentEffect = new PieceEffectMugCup();
            param.currentEffect.initialize(prefabGo, obParam);
            break;
        }
        if (param.currentEffect != null) {
            aryParam.Add(param);
        }
    }
    public void updateEffect() {
        if (aryParam != null) {
            for (int i = 0; i < aryParam.Count; i++) {
                // An entry with no effect stops the pass, so no entries after it are updated this
                // frame.
                if (aryParam[i].currentEffect == null) {
                    break;
                }
                aryParam[i].currentEffect.update();
                if (aryParam[i].currentEffect.IsComplete) {
                    aryParam[i].currentEffect.finalize();
                    // The callback runs before the entry is removed, and it is the point where the
                    // effect's prefabGo is handed back to the caller.
                    if (aryParam[i].delEffectFin != null) {
                        aryParam[i].delEffectFin.Invoke(aryParam[i].currentEffect.prefabGo, aryParam[i].type);
                    }
                    aryParam[i].currentEffect = null;
                    // Stepping i back after RemoveAt keeps the next entry from being skipped.
                    aryParam.RemoveAt(i);
                    i--;
                }
            }
        }
    }
    public void finalize() {
        if (aryParam != null) {
            // Entries stay in aryParam with currentEffect set to null. A later updateEffect
            // therefore stops at the first of them, and checkEffect still sees their types.
            for (int i = 0; i < aryParam.Count; i++) {
                aryParam[i].currentEffect.finalize();
                aryParam[i].currentEffect = null;
            }
        }
    }
    public bool checkEffect(int nEffectType) {
        bool bFound = false;
        if (aryParam != null) {
            foreach (PieceEffectManager.AniParam aniParam in aryParam) {
                if (aniParam.type == nEffectType) {
                    bFound = true;
                    break;
                }
            }
        }
        return bFound;
    }
    public class AniParam {
        public PieceEffectManager.OnStepEffectFinishDelegate delEffectFin;
        public PieceEffectBase currentEffect;
        public int type;
        public AniParam() {
        }
    }
    public delegate void OnStepEffectFinishDelegate(UnityEngine.GameObject obj, int nEffectType);
}
