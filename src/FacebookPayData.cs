/**
 * FacebookPay用パラメーター
 */
public class FacebookPayData {

	/// <summary>
	/// PLIST で登録した商品のオブジェクトの URL
	/// </summary>
	public string				sProduct;

	/// <summary>
	/// action 有効な値 = バイ。
	/// </summary>
	public string 				sAction;

	/// <summary>
	/// 複数回購入する場合、入手できる オブジェクトのインスタンスを 定義する
	/// </summary>
	public int 					nQuantity;

	/// <summary>
	/// ユーザーに購入を保証できる、 商品の最小数
	/// </summary>
	public int?					nQuantityMin;

	/// <summary>
	/// ユーザーが 購入を保証できる、 商品の最大数。
	/// </summary>
	public int?					nQuantityMax;

	/// <summary>
	/// 開発者は この ID を使用 して、 支払いを確認できます。サイズ要件ではない . この値がを使用して POST でパスされるべきではない。
	/// </summary>
	public string 				sRequestId;

	/// <summary>
	/// 試験支払い商品価格帯 ID
	/// </summary>
	public string				sPricePointId;

	/// <summary>
	/// 価格帯を指定する場合、 この通 貨で定義された値 は ずです。
	/// </summary>
	public string				sTestCurrency;



	/// <summary>
	/// A new instance starts from the same defaults as init().
	/// </summary>
	public FacebookPayData() {
		init();
	}

	//==============================================================
	/**
	 * 初期化
	 */
	public void init() {
		// Quantity defaults to 1; the optional price and test fields start as null, and null means
		// not set.
		sProduct = string.Empty;
		sAction = string.Empty;
		nQuantity = 1;
		nQuantityMin = null;
		nQuantityMax = null;
		sRequestId = null;
		sPricePointId = null;
		sTestCurrency = null;
	}

	//==============================================================
	/**
	 * 文字列返却
	 */
	public string toString() {
		// Prints every field one per line, for logging; null values print as empty text.
		string ss;
		
		ss = "product :" + sProduct +  "\naction :" + sAction +  "\nquantity :" + nQuantity +  "\nmin :" + nQuantityMin +  "\nmax :" + nQuantityMax
			+  "\nrequest_id :" +  sRequestId + "\npricepoint_id :" +  sPricePointId +"\ntset_currency :" + sTestCurrency
		;
		return ss;
	}


}
