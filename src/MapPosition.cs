/*
 * Holds the scrollable map bounds and the per-level map position for one platform code. setUp
 * stores the code and picks one of three constant sets: 0 uses the PC_ values, 1 the IOS_ values
 * and 2 the AND_ values. For codes 1 and 2 it then widens each bound by half the gap between the
 * SystemInstance screen size and the ScreenSetting manual size. The four properties read those
 * bounds, and getClearMapHeight uses the stored code to choose a level table. setUp must run
 * first: until then the bounds are all zero and the PC table is used.
 */
using UnityEngine;		// Unityクラス使うのに必要

public class MapPosition {

	/** PC版マップ領域上限 */
	private const float PC_MAP_LIMIT_UP   = -1110.0f;
	/** PC版マップ領域下限 */
	private const float PC_MAP_LIMIT_DOWN = 150.0f;
	/** PC版マップ領域左限 */
	private const float PC_MAP_LIMIT_LEFT = 0.0f;
	/** PC版マップ領域右限 */
	private const float PC_MAP_LIMIT_RIGHT = 0.0f;

	/** androidマップ領域上限 */
	private const float AND_MAP_LIMIT_UP   = -960.0f;
	/** androidマップ領域下限 */
	private const float AND_MAP_LIMIT_DOWN = 0.0f;
	/** androidマップ領域左限 */
	private const float AND_MAP_LIMIT_LEFT = 170.0f;
	/** androidマップ領域右限 */
	private const float AND_MAP_LIMIT_RIGHT = -170.0f;
	
	/** iOSマップ領域上限 */
	private const float IOS_MAP_LIMIT_UP = -960.0f;
	/** iOSマップ領域下限 */
	private const float IOS_MAP_LIMIT_DOWN = 0.0f;
	/** iOSマップ領域左限 */
	private const float IOS_MAP_LIMIT_LEFT = 170.0f;
	/** iOSマップ領域右限 */
	private const float IOS_MAP_LIMIT_RIGHT = -170.0f;

	/// <summary>
	/// Platform code stored by setUp. Any value other than 0, 1 or 2 leaves the bounds unchanged
	/// and makes getClearMapHeight return 0.
	/// </summary>
	private int nPlatForm;
	private float nMapUpLimit;
	private float nMapDownLimit;
	private float nMapLeftLimit;
	private float nMapRightLimit;
	
	public MapPosition() {
	}
	
	public float MapUpLimit {
		get { return nMapUpLimit; }
	}

	public float MapDownLimit {
		get { return nMapDownLimit; }
	}

	public float MapLeftLimit {
		get { return nMapLeftLimit; }
	}

	public float MapRightLimit {
		get { return nMapRightLimit; }
	}

	public void setUp(int nPlatForm, ScreenSetting set) {
		this.nPlatForm = nPlatForm;
		SystemInstance systemInstance = AccessInstance<SystemInstance>.getComponent();
		float width = 0.0f, height = 0.0f;
		switch (this.nPlatForm)
		{
		case 0:
			nMapUpLimit = PC_MAP_LIMIT_UP;
			nMapDownLimit = PC_MAP_LIMIT_DOWN;
			nMapLeftLimit = PC_MAP_LIMIT_LEFT;
			nMapRightLimit = PC_MAP_LIMIT_RIGHT;
			break;
		case 2:
			nMapUpLimit = AND_MAP_LIMIT_UP;
			nMapDownLimit = AND_MAP_LIMIT_DOWN;
			nMapLeftLimit = AND_MAP_LIMIT_LEFT;
			nMapRightLimit = AND_MAP_LIMIT_RIGHT;
			width = (float)systemInstance.ScreenWidth - set.manualWidth;
			height = (float)systemInstance.ScreenHeight - set.manualHeight;

			// Example: ScreenHeight 1920 with manualHeight 1280 gives height 640, so the upper
			// bound moves from -960 to -1280 and the lower bound from 0 to 320. A screen smaller
			// than the manual size makes height negative, which narrows the range instead.
			if (0.0f < systemInstance.ScreenHeight) {
				nMapUpLimit -= (height / 2.0f);
				nMapDownLimit += (height / 2.0f);
			}
			
			// Width works the same way: ScreenWidth 1080 and manualWidth 720 give 360, so left
			// goes from 170 to -10 and right goes from -170 to 10.
			if (0.0f < systemInstance.ScreenWidth) {
				nMapLeftLimit -= (width / 2.0f);
				nMapRightLimit += (width / 2.0f);
			}
			break;
		case 1:
			nMapUpLimit = IOS_MAP_LIMIT_UP;
			nMapDownLimit = IOS_MAP_LIMIT_DOWN;
			nMapLeftLimit = IOS_MAP_LIMIT_LEFT;
			nMapRightLimit = IOS_MAP_LIMIT_RIGHT;
			
			width = (float)systemInstance.ScreenWidth - set.manualWidth;
			height = (float)systemInstance.ScreenHeight - set.manualHeight;
			
			if (0.0f < systemInstance.ScreenHeight) {
				nMapUpLimit -= (height / 2.0f);
				nMapDownLimit += (height / 2.0f);
			}
			
			if (0.0f < systemInstance.ScreenWidth) {
				nMapLeftLimit -= (width / 2.0f);
				nMapRightLimit += (width / 2.0f);
			}
			break;
		}
	}

	/// <summary>
	/// Levels 1 to 7 give 0, levels 8 and 9 give -480, and levels 10 to 15 give -960. Any other
	/// level gives 0.
	/// </summary>
	private float getMapHeightAnd(int nLevel) {
		float ret = 0;
		switch(nLevel) {
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
			ret = 0;		// PCとスマホは同じ値にする
			break;
		case 8:
		case 9:
			ret = -480;
			break;
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
			ret = -960;
			break;
		}
		return ret;
	}

	private float getMapHeightIos(int nLevel) {
		float ret = 0;
		switch(nLevel) {
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
			ret = 0;		// PCとスマホは同じ値にする
			break;
		case 8:
		case 9:
			ret = -480;
			break;
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
			ret = -960;
			break;
		}
		return ret;
	}

	/// <summary>
	/// The first and last level groups reuse the PC lower and upper bounds, so they give 150 and
	/// -1110. Levels outside 1 to 15 give 0.
	/// </summary>
	private float getMapHeightPc(int nLevel) {
		float ret = 0;
		switch(nLevel) {
		case 1:
		case 2:
		case 3:
		case 4:
			ret = MapPosition.PC_MAP_LIMIT_DOWN;
			break;
		case 5:
		case 6:
		case 7:
		case 8:
			ret = -200;
			break;
		case 9:
		case 10:
		case 11:
		case 12:
			ret = -660;
			break;
		case 13:
		case 14:
		case 15:
			ret = MapPosition.PC_MAP_LIMIT_UP;
			break;
		}
		return ret;
	}

	// ========= ここからpublic ========== //
	public float getClearMapHeight(int nLevel) {
		float nRet = 0;
		switch (nPlatForm) {
		case 0:
			nRet = getMapHeightPc(nLevel);
			break;
		case 2:
			nRet = getMapHeightAnd(nLevel);
			break;
		case 1:
			nRet = getMapHeightIos(nLevel);
		break;
		}
		return nRet;
	}

}
