/*
 * Sends the end-of-play flow of ActionMain back to debug scenes. After a failure or a cleared
 * result, it sets the next scene and its parameter, starts a black fade-out of 0.8f, and switches
 * the phase to FADE_OUT so the transition runs.
 */
using UnityEngine;
/***********************************************************<BR>
 * テスト用のコントローラ<BR>
 * ***********************************************************<BR>
 */
public class DebugActionMain : ActionMain
{
	protected override void closeAfterFailWindow(int code)
	{
		if(code == 0)
		{
			nextScene = "DebugScene";
			paramter = null;
			setBlackFadeOut(0.8f);
			ePhase = E_Phase.FADE_OUT;
		}
		else if(code == 1)
		{
			//失敗で次のプレイに行く場合
			if(paramWindow != null)
			{
				nextScene = "DebugActionMain";
				// Code 1 replays the same debug scene and carries the current ActionProcess.Param
				// forward. It only does so while paramWindow is set; otherwise nothing changes.
				paramter = getIO<ActionProcess.Param>();
				setBlackFadeOut(0.8f);
				ePhase = E_Phase.FADE_OUT;
			}
		}
	}


	protected override void closeAfterResultWindow(ResultWindow retWin,int code)
	{
		//クリア成功画面から戻る場合（タイトルへ戻る or つづける）
		if(code == 0
		|| code == ResultWindow.EXIT_BY_OK)
		{
			// Both code 0 and EXIT_BY_OK record the level clear, with the star count from the
			// result window, before leaving.
			SceneBase.sys.clearStagePlace(gameData.nLevelID ,retWin.MissionStarNum,false);
			nextScene = "DebugScene";
			paramter = null;

			setBlackFadeOut(0.8f);
			ePhase = E_Phase.FADE_OUT;
		}
	}
}
