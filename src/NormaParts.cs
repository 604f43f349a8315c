/*
 * Fills one goal slot under gmStart. It finds the child named "Norma" plus the slot number, along
 * with that child's Icon and Text, then chooses a sprite name from nType and nParam1 and writes
 * the count nParam2. Type 0 hides both widgets and writes nothing, while every other type sets the
 * sprite and the text. Types outside 0 to 4 use the same piece sprite as type 1.
 */
using UnityEngine;		// Unityクラス使うのに必要

public class NormaParts {

	readonly string NORMA_GO_PREFIX = "Norma";
	
	public NormaParts() {
	}
	
	/** ノルマの画像とテキストを更新 */
	public void setup(int nNormaNo, int nType, int nParam1, int nParam2, GameObject gmStart) {
		Transform trNorma = gmStart.transform.Find(NORMA_GO_PREFIX+nNormaNo);
		
		Transform trIcon  = trNorma.Find("Icon");
		Transform trText  = trNorma.Find("Text");
		
		UISprite spIcon = trIcon.GetComponent<UISprite>();
		UILabel  lbText = trText.GetComponent<UILabel>();
		
		string spriteName = string.Empty;
		
		if (nType == 0) {
			spIcon.enabled = false;
			lbText.enabled = false;
		} else if (nType == 1) {
			spriteName = PeaceObjDeclaration.PEACE_NAME + PeaceObjDeclaration.ANDER_BAR + nParam1 + "_0_0";
		} else if (nType == 3) {
			// nParam1 picks a special-mission sprite and a size factor from MissionObj. The factor
			// multiplies the icon's current width and height and is truncated to int, so it builds
			// on whatever size the widget already has. Values above 6 or below 0 fall back to the
			// piece sprite without resizing.
			switch(nParam1)
			{
			case 0:
				spriteName = MissionObj.MISSON_SPECIAL_V;
				spIcon.width  = (int)(MissionObj.SIZE_MISSON_SPECIAL * spIcon.width);
				spIcon.height = (int)(MissionObj.SIZE_MISSON_SPECIAL * spIcon.height);
				break;
			case 1:
				spriteName = MissionObj.MISSON_SPECIAL_H;
				spIcon.width  = (int)(MissionObj.SIZE_MISSON_SPECIAL * spIcon.width);
				spIcon.height = (int)(MissionObj.SIZE_MISSON_SPECIAL * spIcon.height);
				break;
			case 2:
				spriteName = MissionObj.MISSON_SPECIAL_S;
				spIcon.width  = (int)(MissionObj.SIZE_MISSON_SPECIAL_S * spIcon.width);
				spIcon.height = (int)(MissionObj.SIZE_MISSON_SPECIAL_S * spIcon.height);
				break;
			case 3:
				spriteName = MissionObj.MISSON_SPECIAL_R;
				spIcon.width  = (int)(MissionObj.SIZE_MISSON_SPECIAL_R * spIcon.width);
				spIcon.height = (int)(MissionObj.SIZE_MISSON_SPECIAL_R * spIcon.height);
				break;
			case 4:
				spriteName = MissionObj.MISSON_SPECIAL_VH;
				spIcon.width  = (int)(MissionObj.SIZE_MISSON_SPECIAL * spIcon.width);
				spIcon.height = (int)(MissionObj.SIZE_MISSON_SPECIAL * spIcon.height);
				break;
			case 5:
				spriteName = MissionObj.MISSON_SPECIAL_SS;
				spIcon.width  = (int)(MissionObj.SIZE_MISSON_SPECIAL_SS * spIcon.width);
				spIcon.height = (int)(MissionObj.SIZE_MISSON_SPECIAL_SS * spIcon.height);
				break;
			case 6:
				spriteName = MissionObj.MISSON_SPECIAL_RR;
				spIcon.width  = (int)(MissionObj.SIZE_MISSON_SPECIAL_RR * spIcon.width);
				spIcon.height = (int)(MissionObj.SIZE_MISSON_SPECIAL_RR * spIcon.height);
				break;
			default :
				spriteName = PeaceObjDeclaration.PEACE_NAME + PeaceObjDeclaration.ANDER_BAR + nParam1 + "_0_0";
				break;
			}
		} else if (nType == 2) {
			spriteName = SquareObjDeclaration.SQUARE_GMMICK_BASE + PeaceObjDeclaration.ANDER_BAR + 2;
		} else if (nType == 4) {
			spriteName = PeaceObjDeclaration.OBSTACLE_NAME + PeaceObjDeclaration.ANDER_BAR + 4;
		} else {
			spriteName = PeaceObjDeclaration.PEACE_NAME + PeaceObjDeclaration.ANDER_BAR + nParam1 + "_0_0";
			
		}
		if (nType != 0) {
			spIcon.spriteName = spriteName;
			// The count is padded to three digits: 7 shows "x 007", while 1234 keeps all four
			// digits.
			lbText.text = "x " + nParam2.ToString("000");
		}
		
	}
	
}
