/*
 * Fits each registered camera's viewport to an aspect scale by letterboxing or pillarboxing it.
 * Cameras add themselves to a shared static array of at most ten in Start, so ChangeAllAspect can
 * rescale them together and ResetCameras can drop them all. Awake records the inspector viewport
 * as the base rect, which is then mapped into the fitted area.
 */
using UnityEngine;

public class ScreenManagerCamera : MonoBehaviour
{
	//登録できるカメラの最大数
	private static ScreenManagerCamera[] itsInstances = new ScreenManagerCamera[10];
	//登録しているカメラの数
	private static int itsInstanceCount = 0;
	
	//調整対象のカメラ
	private Camera itsCamera;
	//調整後のビューポート
	private Rect itsCameraRect;
	//基準のビューポート
	private Rect itsBaseRect;
	//現在のスケール
	private float itsAspectScale;

	private void Awake()
	{
		itsCamera = GetComponent<UnityEngine.Camera>();
		itsCameraRect = itsCamera.rect;
		itsBaseRect = itsCameraRect;
	}
	
	private void Start()
	{
		//それぞれのカメラをStartで登録していく
		itsInstances[itsInstanceCount] = this;
		itsInstanceCount++;
		itsAspectScale = ScreenManager.GetAspectScale();
		ChangeAspect(itsAspectScale);
	}
	
	//基準のビューポートを設定する
	public void ChangeRect(Rect theValue)
	{
		itsBaseRect = theValue;
		ChangeAspect(itsAspectScale);
	}
	
	//登録されているカメラ全体のアスペクト比を一括でアップデートする
	public static void ChangeAllAspect(float theScale)
	{
		if(0 < itsInstanceCount)
		{
			for(int i = 0; i < itsInstanceCount; i++)
			{
				itsInstances[i].ChangeAspect(theScale);
			}
		}
	}
	
	//個別指定でカメラのアスペクト比を変更する
	private void ChangeAspect(float theScale)
	{
		itsAspectScale = theScale;

		// A scale of exactly 1 uses the base rect unchanged.
		if(itsAspectScale == 1.0f)
		{
			itsCameraRect = itsBaseRect;
		} else
		{
			// Above 1 the width shrinks and is centred: scale 1.25 gives width 0.8 and x 0.1.
			// Below 1 the height shrinks the same way: 0.8 gives height 0.8 and y 0.1.
			if(1f < itsAspectScale)
			{
				itsCameraRect.y = 0f;
				itsCameraRect.height = 1f;
				itsCameraRect.width = 1f / itsAspectScale;
				itsCameraRect.x = (1f - itsCameraRect.width) / 2f;
			} else
			{
				itsCameraRect.x = 0f;
				itsCameraRect.width = 1f;
				itsCameraRect.height = itsAspectScale;
				itsCameraRect.y = (1f - itsCameraRect.height) / 2f;
			}
			// A partial base rect is placed inside the fitted area: base x 0.5 and width 0.5 on
			// width 0.8 at x 0.1 give x 0.5 and width 0.4.
			if(itsBaseRect != new Rect(0f, 0f, 1f, 1f))
			{
				itsCameraRect.x = itsCameraRect.x + (itsBaseRect.x * itsCameraRect.width);
				itsCameraRect.y = itsCameraRect.y + (itsBaseRect.y * itsCameraRect.height);
				itsCameraRect.width = itsCameraRect.width * itsBaseRect.width;
				itsCameraRect.height = itsCameraRect.height * itsBaseRect.height;
			}
		}
		itsCamera.rect = itsCameraRect;
	}

	//登録しているカメラをすべて解除する
	public static void ResetCameras()
	{
		if(0 < itsInstanceCount){
			for(int i= 0; i < itsInstanceCount; i++){
				itsInstances[i] = null;
			}
			itsInstanceCount = 0;
		}
	}
}
