/*
 * On Start, sets the render queue of this object's renderer, and of each direct child's renderer,
 * to 4000, so they draw after NGUI's widgets.
 */
using UnityEngine;

public class RenderFrontThanNGUI : MonoBehaviour
{
	public RenderFrontThanNGUI()
	{
	}
	
	private void Start()
	{
		// NGUIのRenderQueueは3000からスタート
		int renderQueue = 4000;
		
		// 自身
		this.GetComponent<Renderer> ().material.renderQueue = renderQueue ;
		
		Transform childTransform = this.transform;
		for( int i = 0 ; i < childTransform.childCount ; i++ )
		{
			childTransform.GetChild( i ).gameObject.GetComponent<Renderer>().material.renderQueue = renderQueue;
		}
	}
}
