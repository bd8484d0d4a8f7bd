/*
 * Drives a wave shader's offset and zoom. HandleTexture wraps the scroll-scaled offset into 0..1,
 * and SetCameraZoomOutMode swaps the zoom, the offset scale and the parent's size for a zoomed-out
 * camera.
 */
using UnityEngine;

public class SeaController : MonoBehaviour {

	public _2dxFX_Offset_Wave wave;

	public Vector2 scrollOffset = Vector2.zero;
	public Vector2 uvOffset = Vector2.zero;
	private bool isZoomOut = false;
	#region Unity functions
	private void Start() {
	
	}
	#endregion

	/// <summary>
	/// % keeps the sign, so -0.25 stays -0.25 until the loop lifts it to 0.75, while 2.3 becomes
	/// 0.3.
	/// </summary>
	protected float ClampRepeat( float value ) {
		value = value % 1f;

		while( value > 1f ) {
			--value;
		}

		while( value < 0f ) {
			++value;
		}
		return value;
	}

	public void HandleTexture() {
		wave._OffsetX = scrollOffset.x * uvOffset.x;
		wave._OffsetY = scrollOffset.y * uvOffset.y;

		wave._OffsetX = ClampRepeat( wave._OffsetX );
		wave._OffsetY = ClampRepeat( wave._OffsetY );
	}

	public void SetCameraZoomOutMode( bool _zoomOut ) {
		if (_zoomOut) {
			
			// The parent is scaled by 1.5 on entering zoom-out mode, and back on leaving it.
			if (!isZoomOut) {
				transform.parent.localScale = new Vector3( transform.parent.localScale.x * 1.5f, transform.parent.localScale.y * 1.5f, 1.0f );
			}
			wave._ZoomX = 1.5f;
			wave._ZoomY = 3f;
			// uvOffset multiplies scrollOffset in HandleTexture; normal mode uses 0.0525 by 0.055
			// instead.
			uvOffset = new Vector2(0.035f, 0.035f);
		} else {
			if (isZoomOut) {
				transform.parent.localScale = new Vector3( transform.parent.localScale.x / 1.5f, transform.parent.localScale.y / 1.5f, 1.0f );
			}
			wave._ZoomX = 1.0f;
			wave._ZoomY = 2f;
			uvOffset = new Vector2(0.0525f, 0.055f);
		}
		// Recorded last, so the isZoomOut checks above compare against the previous mode.
		isZoomOut = _zoomOut;
	}
}
