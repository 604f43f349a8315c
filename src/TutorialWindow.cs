using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアル用黒フィルター
/// Held by Singleton&lt;TutorialWindow&gt;. A tutorial level runs its steps in order, one per
/// tutorial message (category 100, group = level number, sorted by nOrderId); each shown step
/// puts the filter (KN_00PrfFilter) over the board with the step's text in its "Message" label.
/// Every query is safe before setupTutorial.
/// </summary>
public class TutorialWindow
{
	/// <summary>チュートリアルメッセージのカテゴリ</summary>
	private const int MESSAGE_CATEGORY = 100;

	/// <summary>
	/// Board cells (x = column, y = row from the top) a step's trace must follow, in order: the
	/// lowest three cells of column 3. Clearing them drops the column, so a tutorial level's layout
	/// stacks same-coloured pieces there, three per traced step.
	/// </summary>
	private static readonly Vector2[] TOUCH_CELLS = {
		new Vector2(3, 6),
		new Vector2(3, 7),
		new Vector2(3, 8),
	};

	private GameObject filterGo;
	private UILabel msgLabel;
	private List<MessageBase> msgList;
	private int nSean = 0;
	private bool bShow = false;

	public TutorialWindow()
	{
	}

	/// <summary>
	/// チュートリアルの準備. フィルターを作成する. ステップはsetTutorialで1から進む
	/// </summary>
	public void setupTutorial(GameObject parent, int depth, int nTutorialLevel)
	{
		destory();
		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		filterGo = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_FILTER, parent.transform, "TutorialFilter");
		msgLabel = filterGo.transform.Find("Message").GetComponent<UILabel>();
		guiMng.setWidgetDepth(filterGo, depth);
		guiMng.setLabelDepth(filterGo, depth);
		filterGo.SetActive(false);
		msgList = MessageData.getMessageByGroup(MESSAGE_CATEGORY, nTutorialLevel);
		nSean = 0;
	}

	/// <summary>
	/// 次のステップへ進み、そのステップでなぞるマスを返す
	/// </summary>
	public List<Vector2> setTutorial()
	{
		nSean++;
		return new List<Vector2>(TOUCH_CELLS);
	}

	/// <summary>
	/// フィルターと今のステップのメッセージを表示する
	/// </summary>
	public void showFilter()
	{
		if (filterGo == null)
		{
			return;
		}
		TutorealMessage msg = null;
		if (msgList != null && nSean <= msgList.Count)
		{
			msg = msgList[nSean - 1] as TutorealMessage;
		}
		if (msg != null)
		{
			msgLabel.text = msg.getText();
			msgLabel.transform.localPosition = new Vector3(msg.getPosX(), msg.getPosY(), 0.0f);
		}
		else
		{
			msgLabel.text = string.Empty;
		}
		filterGo.SetActive(true);
		bShow = true;
	}

	/// <summary>
	/// 今のステップ(1から)
	/// </summary>
	public int getTutorialSean()
	{
		return nSean;
	}

	/// <summary>
	/// フィルターを隠す. 次のステップが残っていればtrue
	/// </summary>
	public bool noShowFilter()
	{
		if (filterGo != null)
		{
			filterGo.SetActive(false);
		}
		bShow = false;
		return msgList != null && nSean < msgList.Count;
	}

	/// <summary>
	/// フィルター表示中か(表示中はなぞるマスしか触れない)
	/// </summary>
	public bool checkShowFilter()
	{
		return bShow && filterGo != null;
	}

	/// <summary>
	/// フィルターを破棄して初期状態に戻す
	/// </summary>
	public void destory()
	{
		if (filterGo != null)
		{
			Object.Destroy(filterGo);
		}
		filterGo = null;
		msgLabel = null;
		msgList = null;
		nSean = 0;
		bShow = false;
	}
}
