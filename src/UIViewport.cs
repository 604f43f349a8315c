using UnityEngine;

/// <summary>
/// Example script showing how to use a viewport rectangle to draw a part of the screen in the specified rectangle.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Camera which viewport will be taken for the calculations.
    /// </summary>

    public Camera sourceCamera;

    /// <summary>
    /// Top-left transform determines the viewport rectangle for this camera.
    /// </summary>

    public Transform topLeft;

    /// <summary>
    /// Bottom-right transform determines the viewport rectangle for this camera.
    /// </summary>
    public Transform bottomRight;

    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Only topLeft's active state hides the camera.
            if ( topLeft.gameObject.activeInHierarchy )
            {
                var tl = sourceCamera.WorldToScreenPoint( topLeft.position );
                var br = sourceCamera.WorldToScreenPoint( bottomRight.position );
                // Screen y grows upward, so the bottom-right point gives the lower edge. At
                // 1000x800, tl (100,600) and br (500,200) give rect (0.1, 0.25, 0.4, 0.5).
                var rect = new Rect( tl.x / Screen.width, br.y / Screen.height, ( br.x - tl.x ) / Screen.width, ( tl.y - br.y ) / Screen.height );
                // Scales the view with the rect height. A fullSize of 1 and a height of 0.5 give
                // 0.5.
                var newSize = ( fullSize * rect.height );
                // Assigns only on change, since this runs every frame.
                if ( rect != mCam.rect ) mCam.rect = rect;
                if ( mCam.orthographicSize != newSize ) mCam.orthographicSize = newSize;
                mCam.enabled = true;
            }
            else
            {
                mCam.enabled = false;
            }
        }
    }
}
