/*
 * Keeps the view matched to the aspect ratio of a serialized standard size. Awake reduces that
 * size by its greatest common divisor to a unit ratio, and enables this object's camera only while
 * the current aspect differs from the standard. The Start coroutine polls the screen size; on a
 * change it recomputes the aspect and passes the scale to ScreenManagerCamera.ChangeAllAspect.
 * Once the size has stayed unchanged for 0.5 s, it counts a check and calls the registered update
 * delegate. Static methods let other code switch to fullscreen, resize, reset or fit the window to
 * a multiple of the unit ratio. All sizing state is static and shared.
 */
using UnityEngine;
using System.Collections;

//AttachTo:/ManagerObject/SystemObject/ScreenManager
public class ScreenManager : MonoBehaviour
{
	[SerializeField]
	private Vector2Int itsStandardSize;

	//各種レート関連のメンバ
	private static int itsBaseWidth;
	private static int itsBaseHeight;
	private static int itsUnitWidth;
	private static int itsUnitHeight;

	//ウィンドウの現在のサイズを記録するメンバ
	private static int itsCurrentWidth;
	private static int itsCurrentHeight;

	//スクリーンの解像度のキャッシュ
	private static Resolution itsScreenResolution;
	
	//------------------------------------------------------------------------
	
	private UnityEngine.Camera itsCamera = null;
	
	private float itsCurrentAspect;
	private float itsBaseAspect;
	//基準に対するアスペクト比の割合
	private static float itsAspectScale = 0f;
	private static int itsCheckCount = 0;

	//フィット時の倍率を設定するメンバ
	private static int itsFitScale = 1;
	
	private static bool itsFullscreenFlag = false;
	
	//ウィンドウサイズ、アスペクト比変更時に、他スクリプトのメソッドを呼び出すためのデリゲート
	private static System.Action itsUpdateSignal = null;
	
	//----------------------------------------------------
	
	private void Awake()
	{
		itsCamera = GetComponent<UnityEngine.Camera>();
		
		//
		itsBaseWidth = itsStandardSize.x;
		itsBaseHeight = itsStandardSize.y;
		// Aspect is stored as 90 * width / height, so 1280x720 gives 160; only ratios of these
		// values are used, so the factor cancels out.
		itsBaseAspect = 90f * itsBaseWidth / itsBaseHeight;
		
		//基準サイズから縦横それぞれ基本比率を求める
		int theGcm = GCM(itsBaseHeight, itsBaseWidth);
		// Example: 1280x720 has a divisor of 80, giving a unit of 16 by 9.
		itsUnitWidth = itsBaseWidth / theGcm;
		itsUnitHeight = itsBaseHeight / theGcm;
		
		//現在のサイズは初期化時点のサイズに合せておく
		itsCurrentWidth = itsStandardSize.x;
		itsCurrentHeight = itsStandardSize.y;
		
		itsScreenResolution = Screen.currentResolution;

		SetupAspect();
		ScreenManagerCamera.ResetCameras();
	}
	
	//画面サイズの変化を定期的に監視する
	private IEnumerator Start()
	{
		float theCheckInterval = 0.1f;
		// Infinity means no settle check is pending.
		float theCheckTime
			= float.PositiveInfinity;
		
		//メインカメラの深度より後ろにする
		if(Camera.main.depth <= itsCamera.depth)
		{
			// A lower depth renders earlier, so this camera draws before the main camera.
			itsCamera.depth = Camera.main.depth - 1f;
			if(Application.isEditor){ print("ScreenManager: Depth adjusted."); }
		}

		//ウィンドウが小さすぎる場合は初期サイズに戻す
		if(Screen.width < (itsBaseWidth / 2) || Screen.height < (itsBaseHeight / 2)){ ResetWindow(); }
		
		while(true)
		{
			if(!Screen.fullScreen){ itsFullscreenFlag = false; }
			// itsFullscreenFlag marks fullscreen entered through this class; fullscreen entered
			// any other way is redone through FullScreenWindow at the fit scale.
			if(Screen.fullScreen && !itsFullscreenFlag)
			{
				//外部からフルスクリーンにされた場合
				FullScreenWindow();
			} else
			if(itsCurrentWidth != Screen.width || itsCurrentHeight != Screen.height)
			{
				itsCurrentWidth = Screen.width;
				itsCurrentHeight = Screen.height;
				SetupAspect();
				ScreenManagerCamera.ChangeAllAspect(itsAspectScale);
				
				// After a change, polling speeds up to every 0.05 s, and the settle check waits
				// 0.5 s from the latest change: a resize at t=2.0 sets 2.5, and another at 2.3
				// moves it to 2.8.
				theCheckInterval = 0.05f;
				theCheckTime = Time.time + 0.5f;
			} else
			if(theCheckTime < Time.time)
			{
				itsCheckCount++;

				theCheckInterval = 0.1f;
				theCheckTime = float.PositiveInfinity;
				
				if(itsUpdateSignal != null){
					itsUpdateSignal();
				}
			}
			
			itsScreenResolution = Screen.currentResolution;
			yield return new WaitForSeconds(theCheckInterval);
		}
	}
	
	//アスペクト比の割合や適用するViewportを設定する
	private void SetupAspect()
	{
		itsCurrentAspect = 90f * itsCurrentWidth / itsCurrentHeight;
		
		itsAspectScale = itsCurrentAspect / itsBaseAspect;
		
		//画面比が基準と同じだった場合はビューポート調整用のカメラを無効にする
		if(itsAspectScale == 1f)
		{
			// The comparison is exact, so the camera is disabled only when the ratio computes to
			// exactly 1.
			if(itsCamera != null){ itsCamera.enabled = false; }
		} else
		{
			if(itsCamera != null){ itsCamera.enabled = true; }
		}
	}
	
	/////////////////////////////////////////////
	
	//通常変数へのアクセサメソッド
	public static int RefCheckCount(){ return itsCheckCount; }
	
	public static float GetAspectScale()
	{
		return itsAspectScale;
	}
	
	public static Vector2Int GetCurrentSize(){ return new Vector2Int(itsCurrentWidth, itsCurrentHeight); }
	
	//フルスクリーンかどうかを判定する
	public static bool RefFullScreen(){ return Screen.fullScreen; }

	//解像度を設定して画面を全面化する
	public static void FullScreenWindow(){
		FullScreenWindow(itsFitScale);
	}

	public static void FullScreenWindow(int theFitScale)
	{
		// -1 uses the cached screen resolution, 0 uses the standard size, and positive values use
		// the largest unit multiple rounded down to a multiple of the scale.
		if(theFitScale != -1)
		{
			//倍率0のときは基準サイズでフルスクリーンにする
			if(theFitScale == 0)
			{
				Screen.SetResolution(itsBaseWidth, itsBaseHeight, true);
				itsFullscreenFlag = true;
				return;
			}
		}
		else
		{
			Screen.SetResolution(itsScreenResolution.width, itsScreenResolution.height, true);
			itsFullscreenFlag = true;
			return;
		}

		// Example with a 2560x1440 screen, a 16:9 unit and scale 3: 160 rounds down to 159 on both
		// axes, giving 2544x1431.
		int theWidth = itsScreenResolution.width / itsUnitWidth / theFitScale * theFitScale;
		int theHeight = itsScreenResolution.height / itsUnitHeight / theFitScale * theFitScale;
		int theRate = Mathf.Min(theWidth, theHeight);
		Screen.SetResolution(itsUnitWidth * theRate, itsUnitHeight * theRate, true);
		itsFullscreenFlag = true;
	}
	
	//ウィンドウに切り替える
	public static void ResizeWindow(Vector2Int theValue)
	{
		Screen.SetResolution(theValue.x, theValue.y, false);
		itsFullscreenFlag = false;
	}

	//ウィンドウを初期化する
	public static void ResetWindow()
	{
		Screen.SetResolution(itsBaseWidth, itsBaseHeight, false);
		itsFullscreenFlag = false;
	}

	//ウィンドウを基準の比率にフィットさせる
	public static void FitWindow(){
		FitWindow(itsFitScale);
	}

	public static void FitWindow(int theFitScale)
	{
		if(itsAspectScale != 1f || 1 < theFitScale)
		{
			// A window wider than the standard takes its rate from the height, otherwise from the
			// width; 1000x720 with a 16:9 unit gives 1000/16 = 62, so the window becomes 992x558.
			int theRate = (1f < itsAspectScale)?
				itsCurrentHeight / itsUnitHeight :
				itsCurrentWidth / itsUnitWidth;

			if(1 < theFitScale){ theRate = theRate / theFitScale * theFitScale; }
			Screen.SetResolution(itsUnitWidth * theRate, itsUnitHeight * theRate, Screen.fullScreen);
		}
	}
	
	//フィットウィンドウになっているかを返す
	public static bool GetFitState(){ return GetFitState(itsFitScale); }
	/// <summary>
	/// Checks only an exact aspect match and, above scale 1, whether both current dimensions divide
	/// by the scale.
	/// </summary>
	public static bool GetFitState(int theFitScale)
	{
		bool theFlag = true;
		//アスペクト比が標準と異なる場合はfalse確定
		if(itsAspectScale != 1f)
		{
			theFlag = false;
		}
		//1より大きい倍率モードで動作してる時は、倍率で割り切れなかった場合にfalse
		else if(1 < theFitScale)
		{
			if(0 < (itsCurrentWidth % theFitScale)
				|| 0 < (itsCurrentHeight % theFitScale)
			){ theFlag = false; }
		}
		return theFlag;
	}

	//最大公約数を返す（再帰処理）
	private static int GCM(int theValue1, int theValue2)
	{
		int theResult = 0;
		int i;

		// Swaps so theValue1 is the smaller value, then recurses Euclid-style: GCM(720,1280) goes
		// through remainders 560, 160 and 80 to reach 80.
		if(theValue2 < theValue1)
		{
			i = theValue1;
			theValue1 = theValue2;
			theValue2 = i;
		}
		int theMod = theValue2 % theValue1;
		if(0 < theMod)
		{
			theResult = GCM(theMod, theValue1);
		}else
		{
			theResult = theValue1;
		}
		return theResult;
	}

	//フィット時の倍率を設定する
	public static void SetFitScale(int theValue)
	{
		// Used by the parameterless FullScreenWindow, FitWindow and GetFitState.
		itsFitScale = theValue;
	}
	
	//画面サイズ変更後に呼び出すデリゲートを登録する
	public static void SetUpdateDelegate(System.Action theUpdateSignal)
	{
		// Replaces the previous delegate instead of adding to it.
		itsUpdateSignal = theUpdateSignal;
	}

	private void OnDestroy()
	{
		// Clears the static delegate so it is not kept after this instance is destroyed.
		itsUpdateSignal = null;
	}
}
