/*
 * Test scene for the horizontal piece effect. A click creates one effect on a panel under the
 * config anchor, and updateScene steps it every frame. Once the effect completes it is finalized,
 * its prefab is destroyed, and a new click can start another.
 */
using UnityEngine;

public class TestScene : SceneBase 
{
	public Animator aniHorizontal;


	PieceEffectBase eff;
	UIPanel panel;
	
	//==================================
	///** @brief  起動時  */
	//==================================
	public override void awakeScene()
	{
		// 親
		panel = this.GuiMng.createUIPanel("panel",config.getAnchor().transform);
    }
	
	//==================================
	///** @brief  更新  */
	//==================================
	public override void updateScene()
	{
		if( eff != null ){
			// 更新処理
			eff.update();
			
			// 終了したら
			if( eff.IsComplete ){
				eff.finalize();
				GameObject.Destroy( eff.prefabGo );
				eff = null;
			}			
		}
		
		// 未生成の時のみ処理
		if( eff == null ){
			// Clicks are ignored while an effect is running, so at most one effect exists at a
			// time.
			if( Input.GetMouseButtonDown(0) == true ){
				
				// 実行
				fire();
			}
		}			
	}
	
	
	//======================================
	/** @brief  実行  */
	//======================================
	void fire()
	{
		// エフェクトのパラメータ
        PieceEffectBase.PieceParam param = new PieceEffectBase.PieceParam();
		                        
		// 横
		eff = new PieceEffectHorizontal();
		
		param.fDelayTime    = 0.0f;
		param.nAniType      = 1;
		param.vec3          = Vector3.zero;
			
		eff.initialize( panel.gameObject,param);
	}
}
