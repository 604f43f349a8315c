using UnityEngine;

/// <summary>
/// スクロールリストの項目の基底クラス
/// </summary>
public class ListItemBase : MonoBehaviour
{
	protected object data;						// 項目のデータ
	private ScrollListView scrollview;			// 親のリストビュー
	private bool bDelete;						// 削除フラグ

	public ListItemBase()
	{
	}

	///////////////////////////// 継承先で実装するメソッド
	/// <summary>
	/// 初期化時処理
	/// </summary>
	protected virtual void awakeItem()
	{
	}

	/// <summary>
	/// 開始時処理
	/// </summary>
	protected virtual void startItem()
	{
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	protected virtual void updateItem()
	{
	}

	/// <summary>
	/// データ設定処理
	/// </summary>
	/// <param name='data'>リストのデータ</param>
	protected virtual void setData(object data)
	{
	}

	/// <summary>
	/// 破棄時処理
	/// </summary>
	protected virtual void destroyItem()
	{
	}

	/// <summary>
	/// ボタン押下時の通知
	/// </summary>
	/// <returns>リストビューへ渡す結果コード</returns>
	protected virtual int buttonClickNotify(UIMessage message, object param)
	{
		return 0;
	}

	///////////////////////////// プロパティ
	public object Data
	{
		get { return data; }
	}

	public bool IsDelete
	{
		get { return bDelete; }
		set { bDelete = value; }
	}

	///////////////////////////// Unityメソッド
	private void Awake()
	{
		// 子のボタンにクリックイベントを登録
		UIMessage[] messages = gameObject.GetComponentsInChildren<UIMessage>(true);
		if(messages != null)
		{
			foreach(UIMessage message in messages)
			{
				// Every UIMessage below the item, including inactive ones, sends clicks through
				// onButtonClick.
				message.addEventListener(UIMessage.E_Event.CLICK, new UIMessage.EventHandler(onButtonClick));
			}
		}

		// awakeItem runs after the listeners are added, so subclasses can look up children here.
		awakeItem();
	}

	private void Start()
	{
		startItem();
	}

	private void Update()
	{
		updateItem();
	}

	private void OnDestroy()
	{
		destroyItem();
	}

	///////////////////////////// 共通メソッド
	/// <summary>
	/// 親のリストビューを設定
	/// </summary>
	public void setParentView(ScrollListView view)
	{
		if(view == null)
		{
			return;
		}

		scrollview = view;
	}

	/// <summary>
	/// 項目のデータを設定
	/// </summary>
	public void setItemData(object data)
	{
		// data is stored before setData, so subclasses can read Data inside it.
		this.data = data;
		setData(data);
	}

	/// <summary>
	/// ボタン押下時のコールバック
	/// </summary>
	private void onButtonClick(UIMessage message, object param)
	{
		// buttonClickNotify's code is passed to the parent view; if no view was set, the click
		// only reaches the subclass.
		int nResult = buttonClickNotify(message, param);
		if(scrollview != null)
		{
			scrollview.listBtnClickNotify(this, nResult);
		}
	}
}
