/*
 * Builds and places the game's UI objects, mostly under NGUI: prefabs loaded through the resource
 * manager, plain GameObjects, sprites, panels, labels and icon widgets. init must run first,
 * because prefab loading goes through the stored resource manager and labels and default parents
 * come from the stored Configure component. Prefabs meant for NGUI pass through movePanel, which
 * reparents them, puts their whole hierarchy on one layer and keeps their former position and
 * scale as local values. Icon builders can take a placeholder object; its DepthMarker depth and
 * local position are copied onto the new icon, then the placeholder is destroyed. One fader is
 * created on demand, advanced by update and released by destruct; while none exists, fade setters
 * do nothing and queries report inactive and finished.
 */
using UnityEngine;

#pragma warning disable 0219

/// <summary>
/// ゲームで使用するオブジェクト系のクラス
/// </summary>
public class GUIManager : Singleton<GUIManager>,ISingleTon
{
    public const int FADER_DEPTH = 200; //フェーダー用デプス値
    public const int LOADER_DEPTH = 1000; //ロード用デプス値

    public const int SYSTEM_DEPTH = 2000; //アラート用デプス値
    /// <summary>
    /// Set by init; createPrefab, createPrefabForNGUI, createPrefabForFront and createUISprite call
    /// through it, so they need init to have run.
    /// </summary>
    private ResourceManager resMng = null;
    /// <summary>
    /// Set by init; supplies the default anchor for parentless labels and NGUI moves, and the
    /// bitmap font for labels.
    /// </summary>
    private Configure config;
    /// <summary>
    /// Null until createFaderObj and again after destruct; every fade method checks it first.
    /// </summary>
    private FaderObj fader;
	
	public GUIManager(){}

    /// <summary>
    /// NGUI用の親基準の位置を取得する関数
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static Vector3 getAbsolutePosForNGUI(GameObject target)
    {
        //Anchor配下に配置
        Transform Anchor = target.transform.parent;
		// Sums the target's local position with the local positions of its ancestors up to, but
		// not including, the first one carrying a UIAnchor; parent scale and rotation are not
		// applied. Example: a target at (10,0,0) under a plain parent at (5,0,0), which sits under
		// an anchored object, gives (15,0,0).
		Vector3 retPos = Vector3.zero;
		retPos = target.transform.localPosition;
        // A target with no parent cannot sit under an anchor, so it is reported and yields zero.
        if(Anchor == null)
        {
            DebugUtil.LogError("Target is not Under the Anchor");
            DebugUtil.Break();
            return Vector3.zero;
        }
		
        UIAnchor getcom = Anchor.gameObject.GetComponent<UIAnchor>();
        if(getcom == null)
        {
            bool isFound = false;
			Transform parent = Anchor;
			// The direct parent has no UIAnchor, so its offset is included before climbing
			// further.
			retPos += Anchor.localPosition;
            while(parent != null)
            {
                // Climbs one level from the current node; once the root is passed, parent becomes
                // null and the loop ends with isFound still false.
                parent = Anchor.parent;
                if(parent != null)
                {
                    getcom = parent.gameObject.GetComponent<UIAnchor>();
                    if(getcom == null)
                    {
						//Anchorが見つからなかったら、位置を足す
						retPos += parent.localPosition;
                    }
                    else
                    {
                        //Anchorが見つかったら検索を中止する
                        isFound = true;
                        break;
                    }
                    // Moves the climb up, so the next pass looks at the next ancestor.
                    Anchor = parent;
                }
            }
			//指定された親の下に配置されていない
            if(isFound == false)
            {
                // Reached only when no ancestor carries a UIAnchor; the partial sum is dropped and
                // zero is returned.
                DebugUtil.LogError("Target is not Under the Anchor");
                DebugUtil.Break();
                return Vector3.zero;
			}
        }
        else
        {
			// The direct parent is itself the anchor, so only the target's own local position
			// applies.
			return retPos;
        }
		// Reached after an anchor was found higher up; retPos holds the summed offsets.
		return retPos;
    }

    /// <summary>
    /// Must run before any prefab, label or NGUI move call, since those read resMng and config.
    /// </summary>
    public override void init()
    {
        resMng = Singleton<ResourceManager>.getInstance();
        config = AccessInstance<Configure>.getComponent();
    }

    /// <summary>
    /// Advances the fader when createFaderObj has made one; otherwise returns at once.
    /// </summary>
    public override void update()
    {
        //フェーダーの更新処理
        if (null == fader)
        {
            return;
        }
        fader.update();
    }

    /// <summary>
    /// Finalizes the fader and drops the reference, so fade setters do nothing and isFadeEnd
    /// reports true until createFaderObj runs again.
    /// </summary>
    public override void destruct()
    {
        if (fader != null)
        {
            fader.finalize();
            fader = null;
        }
    }

    /// <summary>
    /// 加算点数などを表示するオブジェクト
    /// </summary>
    /// <param name="name"></param>
    /// <param name="text"></param>
    /// <param name="parent"></param>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="time"></param>
    /// <param name="depth"></param>
    /// <returns></returns>
    public LabelPopUp createLabelPopUp(string name, string text, Transform parent, Vector3 from, Vector3 to, float time, int depth)
    {
        // Loads the score label prefab under parent on the NGUI layer. A LabelPopUp is added if
        // the prefab does not already carry one, and setup then receives the text, from, to, time
        // and depth.
        GameObject obj = createPrefabForNGUI("UI/Common/04_Game/KN_04PrfScoreLabel", parent, name);
        LabelPopUp labelPopUp = obj.GetComponent<LabelPopUp>();
        if (labelPopUp == null)
        {
            labelPopUp = obj.AddComponent<LabelPopUp>();
        }
        labelPopUp.setup(text, from, to, time, depth);
        return labelPopUp;
    }

    /// <summary>
    /// アイテムアイコンオブジェクト
    /// </summary>
    /// <param name="name"></param>
    /// <param name="parent"></param>
    /// <param name="markGo"></param>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public ItemIcon createItemIcon(string name, Transform parent, GameObject markGo, int itemType)
    {
        GameObject obj = createPrefabForNGUI("UI/Common/00_Common/KN_00PrfItemIcon", parent, name);
        ItemIcon itemIcon = obj.GetComponent<ItemIcon>();
        if (itemIcon == null)
        {
            itemIcon = obj.AddComponent<ItemIcon>();
        }
        // Item data and placement need the SystemInstance; without it the icon is returned with
        // neither.
        SystemInstance systemIns = AccessInstance<SystemInstance>.getComponent();
        if (systemIns != null)
        {
            // itemType indexes the current user's stage_item collection, so it must be a valid
            // index into it.
            itemIcon.ItemData = systemIns.UserInfo.stage_item[itemType];
            // markGo is a placeholder: its DepthMarker base depth and local position are copied to
            // the icon, then it is destroyed. The local position is copied as is, so it matches
            // only when markGo shares the icon's parent.
            if (markGo != null)
            {
                DepthMarker depthMarker = markGo.GetComponent<DepthMarker>();
                if (depthMarker == null)
                {
                    // A placeholder without a DepthMarker makes the method return null.
                    DebugUtil.LogError("Not Attached Depth Marker");
                    DebugUtil.Break();
                    return null;
                }
                itemIcon.setDepth(depthMarker.nBaseDepth);
                obj.transform.localPosition = markGo.transform.localPosition;
                Object.Destroy(markGo);
            }
        }
        return itemIcon;
    }

    /// <summary>
    /// Same placeholder flow on the ranking icon prefab. setUpFriend receives rankingInfo only when
    /// SystemInstance exists and a placeholder is given; otherwise the icon comes back
    /// unconfigured.
    /// </summary>
    public RankingIcon createFriendRankingIcon(string name, Transform parent, GameObject markGo, DataGetLevelDetail.DataRankingFriendInfo rankingInfo )
    {
        GameObject obj = createPrefabForNGUI("UI/Common/00_Common/KN_00PrfRankingIcon", parent, name);
        RankingIcon rankingIcon = obj.GetComponent<RankingIcon>();
        if (rankingIcon == null)
        {
            rankingIcon = obj.AddComponent<RankingIcon>();
        }
        SystemInstance systemIns = AccessInstance<SystemInstance>.getComponent();
        if (systemIns != null)
        {
            if (markGo != null)
            {
                DepthMarker depthMarker = markGo.GetComponent<DepthMarker>();
                if (depthMarker == null)
                {
                    DebugUtil.LogError("Not Attached Depth Marker");
                    DebugUtil.Break();
                    return null;
                }
                rankingIcon.setDepth(depthMarker.nBaseDepth);
                rankingIcon.setUpFriend(rankingInfo);
                obj.transform.localPosition = markGo.transform.localPosition;
                Object.Destroy(markGo);
            }
        }
        return rankingIcon;
    }

    /// <summary>
    /// Same flow and prefab as createFriendRankingIcon, but the icon is filled through setUpMy with
    /// nMaxUserScore, sMyFaceUrl and nUserId.
    /// </summary>
    public RankingIcon createMyRankingIcon(string name, Transform parent, GameObject markGo , int nMaxUserScore , string sMyFaceUrl , uint nUserId)
    {
        GameObject obj = createPrefabForNGUI("UI/Common/00_Common/KN_00PrfRankingIcon", parent, name);
        RankingIcon rankingIcon = obj.GetComponent<RankingIcon>();
        if (rankingIcon == null)
        {
            rankingIcon = obj.AddComponent<RankingIcon>();
        }
        SystemInstance systemIns = AccessInstance<SystemInstance>.getComponent();
        if (systemIns != null)
        {
            if (markGo != null)
            {
                DepthMarker depthMarker = markGo.GetComponent<DepthMarker>();
                if (depthMarker == null)
                {
                    DebugUtil.LogError("Not Attached Depth Marker");
                    DebugUtil.Break();
                    return null;
                }
                rankingIcon.setDepth(depthMarker.nBaseDepth);
                rankingIcon.setUpMy(nMaxUserScore , sMyFaceUrl , nUserId );
                obj.transform.localPosition = markGo.transform.localPosition;
                Object.Destroy(markGo);
            }
        }
        return rankingIcon;
    }

    /// <summary>
    /// Same placeholder flow for this icon prefab, but no component is added when it is missing, so
    /// the prefab must already carry the icon component. bCache and bRedirect go straight to setup.
    /// </summary>
    public FacebookIcon createFacebookIcon(string name, Transform parent, GameObject markGo , string sMyFaceUrl , uint nUserId , bool bCache = true , bool bRedirect = true)
    {
        GameObject obj = createPrefabForNGUI("UI/Common/00_Common/KN_00PrfFacebookIcon", parent, name);
        FacebookIcon facebookIcon = obj.GetComponent<FacebookIcon>();
        SystemInstance systemIns = AccessInstance<SystemInstance>.getComponent();
        if (systemIns != null)
        {
            if (markGo != null)
            {
                DepthMarker depthMarker = markGo.GetComponent<DepthMarker>();
                if (depthMarker == null)
                {
                    DebugUtil.LogError("Not Attached Depth Marker");
                    DebugUtil.Break();
                    return null;
                }
                facebookIcon.setDepth(depthMarker.nBaseDepth);
                facebookIcon.setup(sMyFaceUrl, nUserId, bCache, bRedirect);
                obj.transform.localPosition = markGo.transform.localPosition;
                Object.Destroy(markGo);
            }
        }
        return facebookIcon;
    }



    /// <summary>
    /// ゲームオブジェクトを作る
    /// </summary>
    /// <param name="sName"></param>
    /// <param name="vec3Pos"></param>
    /// <returns></returns>
    public GameObject createGameObject(string sName, Vector3 vec3Pos, Transform tParent)
    {
        // Initializer order matters: position is set before parent, and reparenting keeps the
        // world position, so vec3Pos ends up as a world position; scale is then forced to one in
        // local space.
        return new GameObject(sName) { transform = { position = vec3Pos, parent = tParent, localScale = Vector3.one } };
    }

    /// <summary>
    /// スプライトオブジェクトを作る
    /// サイズを拡大したり縮小したい時に、使用する
    /// テクスチャー名=GameObject名
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="vecScale"></param>
    /// <param name="iOrder"></param>
    /// <param name="vecPos"></param>
    /// <returns></returns>
    public GameObject createSpriteObject(Sprite sprite, int iOrder, Vector3 vecPos, Vector3 vecScale, Transform tParent, string sName)
    {
        GameObject    go       = new GameObject(sName);
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();

        // x and y are divided by the texture's pixel size, and z is left as given. Example:
        // vecScale (256,128,1) on a 128x64 texture gives local scale (2,2,1).
        vecScale.x = vecScale.x / sprite.texture.width;
        vecScale.y = vecScale.y / sprite.texture.height;

        renderer.sprite = sprite;
        renderer.sortingOrder = iOrder;
        // Parent is set before position, so vecPos is a world position.
        go.transform.parent = tParent;
        go.transform.position = vecPos;
        go.transform.localScale = vecScale;
        return go;
    }

    /// <summary>
    /// スプライトオブジェクトを作る
    /// テクスチャー名=GameObject名
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="iOrder"></param>
    /// <param name="vecPos"></param>
    /// <returns></returns>
    public GameObject createSpriteObject(Sprite sprite, int iOrder, Vector3 vecPos, Transform tParent)
    {
        // Checked here because the texture and name are read next; the six-argument overload does
        // not check for null.
        if (null == sprite)
        {
            Debug.LogError("Sprite is null");
            Debug.Break();
            return null;
        }
        // Passing Vector3.one scales the object to one over the texture size, for example (1/128,
        // 1/64, 1) for a 128x64 texture, and names it after the sprite.
        return createSpriteObject(sprite, iOrder, vecPos, Vector3.one, tParent, sprite.name);
    }

    public GameObject createPrefab(string sResPath, string sName)
    {
        // Returns null when the resource manager yields nothing; otherwise only the name is
        // changed.
        GameObject go = resMng.createPrefab(sResPath);
        if (null == go)
        {
            return null;
        }
        go.name = sName;
        return go;
    }

    public GameObject createPrefab(string sResPath, string sName, Transform parent)
    {
        // Captures the instance's world position and scale before reparenting and reapplies them
        // as local values, so the prefab's own placement becomes an offset from parent.
        GameObject go = createPrefab(sResPath, sName);
        Vector3 vPos = go.transform.position;
        Vector3 vScale = go.transform.localScale;

        go.transform.parent = parent;
        go.transform.localPosition = vPos;
        go.transform.localScale = vScale;

        return go;
    }

    //NGUI下に構築しなおす
    public GameObject createPrefabForNGUI(string sResPath, Transform parent, string sName = null)
    {
        // Differs from createPrefab in the NGUI reparent and in the name: a null or empty sName
        // keeps the instance's existing name.
        GameObject go = resMng.createPrefab(sResPath);
        if (null == go)
        {
            return null;
        }
        // Puts the hierarchy on the KannaUI layer; a null parent means the configured anchor.
        moveNGUI(go, parent);

        if (false == string.IsNullOrEmpty(sName))
        {
            go.name = sName;
        }
        return go;
    }

    //NGUI下に構築しなおす
    public GameObject createPrefabForFront(string sResPath, Transform parent, string sName = null)
    {
        GameObject go = resMng.createPrefab(sResPath);
        if (null == go)
        {
            return null;
        }
        // Same as createPrefabForNGUI, except the hierarchy goes onto the FrontUI layer.
        moveFront(go, parent);

        if (false == string.IsNullOrEmpty(sName))
        {
            go.name = sName;
        }
        return go;
    }

    /// <summary>
    /// インスタンスコピーをしたものをNGUIの下に作る
    /// </summary>
    /// <param name="go"></param>
    /// <param name="parent"></param>
    /// <param name="sName"></param>
    /// <returns></returns>
    public GameObject copyGameObjectForNGUI(GameObject go, Transform parent, string sName = null)
    {
        // Clones go together with its children, then places the clone like a loaded prefab; the
        // source object is not moved.
        GameObject newGo = Object.Instantiate(go) as GameObject;
        if (null == newGo)
        {
            return null;
        }
        moveNGUI(newGo, parent);
        if (false == string.IsNullOrEmpty(sName))
        {
            newGo.name = sName;
        }
        return newGo;
    }

    public UIPanel createUIPanel(string sName, Transform parent)
    {
        GameObject    go = this.createGameObject(sName, Vector3.zero, parent);
        UIPanel     panel = go.AddComponent<UIPanel>();

        panel.name = sName;
        panel.transform.parent = parent;
        // createGameObject parented the object at world origin; resetting localPosition puts the
        // panel on its parent's origin instead.
        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        // Layer comes from CommonDefine rather than from the parent, unlike createUILabel.
        panel.gameObject.layer = CommonDefine.getUILayerIndex();

        return panel;
    }

    public UILabel createUILabel(string sText, Vector3 vecPos, string sName, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
    {
        // Parents the label to the configured anchor, so init must have run.
        return createUILabel(sText, vecPos, sName, config.getAnchor().transform, pivot);
    }

    public UILabel createUILabel(string text, Vector3 vecPos, string sName, GameObject parent, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
    {
        return createUILabel(text, vecPos, sName, parent.transform, pivot);
    }

    public UILabel createUILabel(string sText, Vector3 vecPos, string sName, Transform parent, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
    {
        GameObject    go  = createGameObject(sName, Vector3.zero, parent);
        UILabel     label = go.AddComponent<UILabel>();

        // Font comes from the configuration, and ResizeFreely lets the label size itself to its
        // text.
        label.bitmapFont                = config.getFont();
        label.transform.parent        = parent;
        label.pivot                    = pivot;
        // Unlike createGameObject's position, vecPos is applied here as a position relative to
        // parent.
        label.transform.localPosition = vecPos;
        label.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        label.text = sText;
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        // With a null parent the label stays at the root, on the layer a new object starts with.
        if (null != parent && null != parent.gameObject)
        {
            label.gameObject.layer = parent.gameObject.layer;
        }
        return label;
    }

    public T createUISprite<T>(string sAtlas, string sSpriteName, Vector3 vecPos, Transform parent, UIWidget.Pivot pivot = UIWidget.Pivot.Center) where T : UISprite
    {
        GameObject go       = createGameObject(sSpriteName, vecPos, parent);
        // T lets callers attach any UISprite subclass as the component.
        T sprite            = go.AddComponent<T>();
        UIAtlas   atlas     = resMng.loadAtlas(sAtlas);

        // A missing atlas makes the method return null.
        if (null == atlas)
        {
            return null;
        }

        // Width and height come from the atlas sprite entry, so the widget shows at the sprite's
        // native pixel size.
        int width = atlas.GetSprite(sSpriteName).width;
        int height = atlas.GetSprite(sSpriteName).height;

        sprite.atlas = atlas;
        sprite.spriteName = sSpriteName;

        sprite.pivot = pivot;
        sprite.transform.parent = parent;
        sprite.transform.localPosition = vecPos;
        sprite.transform.localScale = Vector3.one;

        sprite.width = width;
        sprite.height = height;
        // parent is dereferenced here, so unlike createUILabel it must not be null.
        sprite.gameObject.layer = parent.gameObject.layer;

        return sprite;
    }

    /// <summary>
    /// フェーダーオブジェクトを作る
    /// </summary>
    /// <param name="parent"></param>
    public void createFaderObj(Transform parent)
    {
        // The fader is placed under parent at FADER_DEPTH with zero offset; update and the fade
        // methods all act on this instance.
        fader = new FaderObj();
        fader.initialize(parent, FADER_DEPTH, Vector3.zero);
    }

    /// <summary>
    /// フェーダーを黒にする
    /// </summary>
    /// <param name="startAlp"></param>
    /// <param name="endAlp"></param>
    /// <param name="fadeTime"></param>
    public void setBlackFade(float startAlp, float endAlp, float fadeTime)
    {
        // Fade setters silently do nothing when no fader exists.
        if (null == fader)
        {
            return;
        }
        fader.setBlackFade(startAlp, endAlp, fadeTime);
    }

    /// <summary>
    /// 白フィード
    /// </summary>
    /// <param name="startAlp"></param>
    /// <param name="endAlp"></param>
    /// <param name="fadeTime"></param>
    public void setWhiteFade(float startAlp, float endAlp, float fadeTime)
    {
        if (null == fader)
        {
            return;
        }
        fader.setWhiteFade(startAlp, endAlp, fadeTime);
    }

    public void setFadeEnable(bool flag)
    {
        if (null == fader)
        {
            return;
        }
        fader.setEnable(flag);
    }

    public void setFadeAlpha(float alp)
    {
        if (null == fader)
        {
            return;
        }
        fader.setAlpha(alp);
    }

    public bool isFadeActive()
    {
        // No fader means no active fade.
        if (null == fader)
        {
            return false;
        }
        return fader.isActive();
    }

    public bool isFadeEnd()
    {
        // With no fader, fading counts as finished, so a caller waiting on isFadeEnd is not held
        // up.
        if (null == fader)
        {
            return true;
        }
        return fader.isFadeEnd();
    }

    /// <summary>
    /// レイヤーを変更
    /// After移動したりするときに使う
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="layerName"></param>
    private void changeLayer(GameObject obj, string layerName)
    {
        int iChildCount = 0;
        Transform trans = null;
        if (null == obj)
        {
            return;
        }

        // Sets the layer by name on obj, then recurses depth-first into each child, so the whole
        // hierarchy ends up on one layer.
        obj.gameObject.layer = UnityEngine.LayerMask.NameToLayer(layerName);
        iChildCount = obj.transform.childCount;
        for (int l = 0; l < iChildCount; l++)
        {
            trans = obj.transform.GetChild(l);
            changeLayer(trans.gameObject, layerName);
        }
    }

    private void moveNGUI(GameObject go, Transform parent)
    {
        movePanel(go, parent, "KannaUI");
    }

    private void moveFront(GameObject go, Transform parent)
    {
        movePanel(go, parent, "FrontUI");
    }

    private void movePanel(GameObject go, Transform parent, string sLayerName)
    {
        Vector3     vPos = Vector3.zero;
        Vector3     vScale = Vector3.one;

        if (null == go)
        {
            return;
        }

        // World position and local scale are read before reparenting, and the old world position
        // is then written as the local position. Example: an instance at world (0,100,0) ends at
        // local (0,100,0) under the anchor, wherever the anchor itself sits.
        vPos = go.transform.position;
        vScale = go.transform.localScale;
        // A null parent falls back to the configured anchor, which needs init to have run.
        if (null == parent)
        {
            go.transform.parent = config.getAnchor().transform;
        }
        else
        {
            go.transform.parent = parent;
        }
        // The layer is applied to the whole hierarchy before position and scale are restored.
        changeLayer(go, sLayerName);
        go.transform.localPosition = vPos;
        go.transform.localScale = vScale;
    }

    /// <summary>
    /// widgetのデプス値を+する
    /// </summary>
    /// <param name="root"></param>
    /// <param name="depth"></param>
    public void setWidgetDepth(GameObject root, int depth)
    {
        // Includes inactive children. Labels are skipped because UILabel is a UIWidget and
        // setLabelDepth handles them. The offset is added, not set, so each call shifts again:
        // depth 3 with offset 200 becomes 203, then 403.
        UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>(true);
        if (widgets != null)
        {
            foreach (UIWidget widget in widgets)
             {
                if (widget == null || widget is UILabel)
                {
                    continue;
                }
                widget.depth = depth + widget.depth;
            }
        }
    }

    /// <summary>
    /// Labelのデプス値を＋する
    /// </summary>
    /// <param name="root"></param>
    /// <param name="depth"></param>
    public void setLabelDepth(GameObject root, int depth)
    {
        // Adds the offset to every label under root, inactive ones included; a label at depth 5
        // with offset 10 goes to 15, and repeated calls keep adding.
        UILabel[] labels = root.GetComponentsInChildren<UILabel>(true);
        if (labels != null)
        {
            foreach (UILabel label in labels)
            {
                if (label == null)
                {
                    continue;
                }
                label.depth = depth + label.depth;
            }
        }
    }
}
