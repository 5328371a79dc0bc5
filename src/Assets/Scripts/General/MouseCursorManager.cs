/*
 * Sets the hardware cursor by index, using the Windows texture set on the Windows player and the
 * other set elsewhere. The table is built on the first call, and the cursor changes only when the
 * index differs from the last one.
 */
using UnityEngine;

//AttachTo:MouseClickDispatcher
public class MouseCursorManager : MonoBehaviour 
{
	[SerializeField]
	private Texture2D[] itsCursorM = new Texture2D[0];
	[SerializeField]
	private Texture2D[] itsCursorW = new Texture2D[0];
	[SerializeField]
	private Vector2[] itsHotspot = new Vector2[0];
	
	private Texture2D[] itsCursor = null;

	private int itsCursorCount = 0;
	private int itsCurrentCursor = -1;

	private readonly CursorMode itsCursorMode = CursorMode.Auto;

	private readonly Vector2 itsDefaultHotspot = new Vector2(0f, 0f);

	public void SetCursor(int theCursorIndex)
	{
		if(itsCursorCount == 0){
			itsCursorCount = itsCursorM.Length;
			itsCursor = new Texture2D[itsCursorCount];
			for(int i = 0; i < itsCursorCount; i++)
			{
				if(Application.platform == RuntimePlatform.WindowsPlayer)
				{
					itsCursor[i] = itsCursorW[i];
				}else{
					itsCursor[i] = itsCursorM[i];	
				}
			}
		}
		
		if(theCursorIndex != itsCurrentCursor)
		{
			itsCurrentCursor = theCursorIndex;
			// A negative index restores the system default cursor; other indices must be below the
			// lengths of itsCursorM and itsHotspot.
			if(0 <= itsCurrentCursor)
			{
				Cursor.SetCursor(
					itsCursor[itsCurrentCursor],
					itsHotspot[itsCurrentCursor],
					itsCursorMode
				);
			}else{
				Cursor.SetCursor(
					null,
					itsDefaultHotspot,
					itsCursorMode
				);
			}
		}
	}
}
