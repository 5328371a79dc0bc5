/*
 * Each frame while active, finds the MouseClickReceiver under the cursor. It first raycasts
 * through each enabled 2D camera whose viewport contains the cursor, then raycasts up to 30 units
 * through the enabled 3D cameras. It tracks the current receiver and sends MouseIn and MouseOut
 * when that receiver changes, plus MouseOver while the cursor stays on it if that option is
 * enabled. It forwards left and right presses, adding 10 when a press comes soon after, and close
 * to, the previous one. A held button keeps sending MouseHold to the receiver that got the press,
 * even after the cursor leaves it. The receiver's target type is pushed to the cursor manager and
 * to a registered delegate whenever it changes.
 */
using UnityEngine;

public class MouseClickDispatcher : MonoBehaviour
{
	[SerializeField]
	private Camera[] itsCamera2D = new Camera[0];
	[SerializeField]
	private Camera[] itsCamera3D = new Camera[0];

	[SerializeField]
	private bool isStayMessageEnable = false;
	[SerializeField]
	private bool isHoldMessageEnable = false;
	
	[SerializeField]
	private MouseCursorManager itsMouseCursorManager = null;

	//ビューポート内かどうかを判定するためのRect
	private readonly Rect itsUnitRect = new Rect(0,0, 1f, 1f);

	//Raycast2D用の方向ベクトル(ゼロ指定には何かと便利)
	private readonly Vector2 itsZeroVector = Vector2.zero;

	//ターゲットのタイプを識別するための番号。-1で初期化
	private int itsTargetType = -1;

	//参照中のマウスクリック検出オブジェクト
	private MouseClickReceiver itsCurrentReceiver = null;
	//マウスの位置を参照するための変数。画面外の座標を格納しておく
	private Vector3 itsMousePosition = new Vector3(-1f, -1f, 0f);
	//ダブルクリック検出のためのクリック時刻
	private float itsMouseTime = -1f;
	//クリック状態をモニターするための変数。-1でOFF
	private int itsHoldButton = -1;
	//ホールドメッセージ専用の参照変数
	private MouseClickReceiver itsHoldReceiver = null;
	//カメラの台数を記録するための変数
	private int itsCameraCount2D = 0;
	//カメラの台数を記録するための変数
	private int itsCameraCount3D = 0;

	//カーソルの在りかを検索して見つけたとき、外部にその旨を通知するフラグ
	private bool itsStayFlag = false;

	//Raycastを有効にするフラグ
	private bool isActive = false;

	//-----------------------------------------------------------------------

	//カーソル形状を動的に切り替えるためのデリゲート
	private System.Action<int> itsTypeChangeSignal = null;

	//-----------------------------------------------------------------------

	private void Awake()
	{
		//マウスカーソル形状切り替え用コンポーネントの参照
		if(itsMouseCursorManager == null){ itsMouseCursorManager = GetComponent<MouseCursorManager>(); }
		//マウスカーソル形状切り替え用デリゲートへのデフォルトの実態の代入
		itsTypeChangeSignal = DummyDelegate;
		// The counts are read once here, so the loops in Update use these cached lengths rather
		// than re-reading the arrays.
		itsCameraCount2D = itsCamera2D.Length;
		itsCameraCount3D = itsCamera3D.Length;
	}
	private void Start()
	{
		//初期化
		SetTargetType(0);
	}
	// Update is called once per frame
	private void Update()
	{
		// Until SetActive(true) is called, isActive stays false and no raycasts run; the else
		// branch only releases the hovered receiver and leaves any hold state as it is.
		if(isActive)
		{
			MouseClickReceiver theReceiver = null;
			Vector3 theScreenPos = Input.mousePosition;

			if(0 < itsCameraCount2D)
			{
				int i;
				for(i = 0; i < itsCameraCount2D; i++)
				{
					if(itsCamera2D[i].enabled)
					{
						RaycastHit2D theHit;
						//マウスポジションをカメラに通してビューポート座標に変換してみて
						//itsUnitRect（0.0～1.0の値に規制された正方形）に含まれているかどうかの判定
						if(itsUnitRect.Contains(itsCamera2D[i].ScreenToViewportPoint(theScreenPos))){
							//マウスポジションをターゲットに通してワールド座標にマッピング
							theHit = Physics2D.Raycast(itsCamera2D[i].ScreenToWorldPoint(Input.mousePosition), itsZeroVector);
							//ターゲットはコライダで特定する
							if(theHit.collider)
							{
								//ターゲットの記憶
								theReceiver = theHit.collider.GetComponent<MouseClickReceiver>();
								// The first enabled camera whose ray hits a collider wins, so
								// array order sets priority; a hit collider without a
								// MouseClickReceiver still ends the loop with theReceiver null.
								break;
							}
						}
					}
				}
			}
			
			//2Dのヒットが無かった場合で、3Dカメラが設定されている場合
			if(!theReceiver && 0 < itsCameraCount3D)
			{
				int i ;
				// The 3D pass runs whenever the 2D pass produced no receiver, including when a 2D
				// collider had no MouseClickReceiver; unlike the 2D pass, it has no viewport
				// check.
				for(i = 0; i < itsCameraCount3D; i++)
				{
					RaycastHit theHit;
					if(itsCamera3D[i].enabled && Physics.Raycast(itsCamera3D[i].ScreenPointToRay(Input.mousePosition), out theHit, 30f))
					{
						if(theHit.collider)
						{
							//ターゲットの記憶
							theReceiver = theHit.collider.GetComponent<MouseClickReceiver>();
							break;
						}
					}
				}
			}
			
			if(theReceiver)
			{
				if(itsCurrentReceiver)
				{
					// On a switch, the old receiver gets MouseOut before the new one gets MouseIn,
					// whose return value becomes the target type; clearing itsStayFlag stops the
					// first press on the new receiver from counting as a double click.
					if(theReceiver != itsCurrentReceiver)
					{
						itsCurrentReceiver.MouseOut();
						itsCurrentReceiver = theReceiver;
						SetTargetType(itsCurrentReceiver.MouseIn());
						itsStayFlag = false;
					}
					else {
						if(isStayMessageEnable){ itsCurrentReceiver.MouseOver(); }
					}
				}
				else
				{
					itsCurrentReceiver = theReceiver;
					SetTargetType(itsCurrentReceiver.MouseIn());
					itsStayFlag = false;
				}
				int theButton;
				//左クリックの検出
				if(Input.GetMouseButtonDown(0))
				{
					theButton = 0;

				//右クリックの検出
				}else if(Input.GetMouseButtonDown(1))
				{
					theButton = 1;

				//クリック判定がOFFであることを示す形で初期化
				}else
				{
					theButton = -1;
				}

				if(0 <= theButton)
				{
					float theCurrentTime = Time.time;
					// Double-click example: a left press at t=1.0 at (100,100) stores that time
					// and position and sets itsStayFlag; a press at t=1.3 at (101,101) is 1.41
					// pixels away, so the button becomes 10. The button numbers are not compared,
					// so a right press there would become 11.
					if(theCurrentTime < (itsMouseTime + 0.5f) && itsStayFlag)
					{
						if((theScreenPos - itsMousePosition).magnitude < 3f){ theButton += 10; }
					}
					theReceiver.MouseButton(theButton);
					itsMousePosition = theScreenPos;
					itsMouseTime = theCurrentTime;
					itsStayFlag = true;
					
					// The stored hold button may be 10 or 11, which is why the checks below use
					// itsHoldButton % 10 to get the real mouse button.
					itsHoldButton = theButton;
					itsHoldReceiver = theReceiver;
				}else if(0 <= itsHoldButton)
				{
					if(Input.GetMouseButton(itsHoldButton % 10))
					{
						if(isHoldMessageEnable){
							itsHoldReceiver.MouseHold(itsHoldButton);
						}
					}else
					{
						itsHoldButton = -1;
						itsHoldReceiver = null;
					}
				}
				// The type is re-read every frame, so a receiver can change the cursor while it is
				// hovered.
				SetTargetType(itsCurrentReceiver.RefTargetType());
			}else
			{
				if(itsCurrentReceiver)
				{
					itsCurrentReceiver.MouseOut();
					SetTargetType(0);
					itsCurrentReceiver = null;
					itsStayFlag = false;
				}

				// Hold messages continue while the cursor is over nothing, until the button is
				// released.
				if(0 <= itsHoldButton)
				{
					if(Input.GetMouseButton(itsHoldButton % 10))
					{
						if(isHoldMessageEnable){
							itsHoldReceiver.MouseHold(itsHoldButton);
						}
					}else
					{
						itsHoldButton = -1;
						itsHoldReceiver = null;
					}
				}
			}
		}else{
			if(itsCurrentReceiver)
			{
				itsCurrentReceiver.MouseOut();
				SetTargetType(0);
				itsCurrentReceiver = null;
			}
		}
	}

	/// <summary>
	/// Listeners are notified only on a change; itsTargetType starts at -1, so the SetTargetType(0)
	/// call in Start always notifies once.
	/// </summary>
	private void SetTargetType(int theType)
	{
		if(theType != itsTargetType)
		{
			itsTargetType = theType;
			if(itsMouseCursorManager != null){ itsMouseCursorManager.SetCursor(itsTargetType); }
			itsTypeChangeSignal(itsTargetType);
		}
	}

	public int RefTargetType()
	{
		return itsTargetType;
	}

	//カーソル形状を動的に切り替えるためのデリゲート用実装
	private void DummyDelegate(int theType){}
	//カーソル形状切り替えアクションを登録するためのメソッド
	public void SetTypeChangeDelegate(System.Action<int> theDelegate)
	{
		// Replaces the previous delegate instead of adding to it.
		itsTypeChangeSignal = theDelegate;
	}

	public void SetActive(bool theValue)
	{
		isActive = theValue;
	}
}
