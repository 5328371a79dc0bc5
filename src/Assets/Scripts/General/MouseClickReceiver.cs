/*
 * Relays mouse events from an outside caller to the rest of its GameObject, either through
 * delegates registered with SetDelegate or, before that call, through SendMessage with the names
 * MouseClick, MouseStay, MouseEnter, MouseExit and MouseHold. Each serialized flag gates one kind
 * of event. SetDelegate clears a flag when its delegate is null, so a missing delegate is never
 * invoked. MouseOver and MouseIn also return the target type, so the caller can pick a cursor.
 */
using UnityEngine;


public class MouseClickReceiver : MonoBehaviour
{
	[SerializeField]
	private bool isEnterMessageEnable = false;
	[SerializeField]
	private bool isStayMessageEnable = false;
	[SerializeField]
	private bool isRightClickEnable = false;
	[SerializeField]
	private bool isHoldMessageEnable = false;
	[SerializeField]
	private int itsTargetType = 0;

	//メッセージが外部に登録されているかどうか
	private bool isUseDelegate = false;


	//マウスクリックメッセージ受け渡し用デリゲート
	private System.Action<int> itsMouseClickSignal = null;

	//カーソル残留メッセージ受け渡し用デリゲート
	private System.Action itsMouseStaySignal = null;

	//カーソルイン／カーソルアウト用デリゲート
	private System.Action<bool> itsMouseEnterSignal = null;

	//カーソルホールド（押しっぱなし）メッセージ受け渡し用デリゲート
	private System.Action<int> itsMouseHoldSignal = null;

	//-----------------------------------------------------------------------

	public void SetDelegate
	(
		System.Action<int> theMouseClickSignal,
		System.Action theMouseStaySignal = null,
		System.Action<bool> theMouseEnterSignal = null,
		System.Action<int> theMouseHoldSignal = null
	)
	{
		// A null click delegate is replaced by an empty method because MouseButton calls it
		// without a null check.
		if(theMouseClickSignal == null)
		{
			//クリックした時のメッセージの引数の型とデリゲートのダミーの実体の型を合わせる
			itsMouseClickSignal = DummyAction;
		}else{
			itsMouseClickSignal = theMouseClickSignal;
		}

		// The other delegates are not replaced; clearing the flag instead keeps the matching
		// method from calling a null delegate.
		if(theMouseStaySignal == null)
		{
			isStayMessageEnable = false;
		}else{
			itsMouseStaySignal = theMouseStaySignal;
		}

		if(theMouseEnterSignal == null)
		{
			isEnterMessageEnable = false;
		}else{
			itsMouseEnterSignal = theMouseEnterSignal;
		}

		if(theMouseHoldSignal == null)
		{
			isHoldMessageEnable = false;
		}else{
			itsMouseHoldSignal = theMouseHoldSignal;
		}

		// From here on every gated event goes to the delegates and SendMessage is no longer used.
		isUseDelegate = true;
	}

	//-----------------------------------------------------------------------

	//クリックメッセージ
	public void MouseButton(int theButton)
	{
		// Buttons 0 and 10 always pass; any other value passes only when right clicks are enabled.
		if(
			theButton == 0
			|| theButton == 10
			|| isRightClickEnable
		)
		{
			// The same click value is passed on whichever route is taken, so receivers see 0, 10
			// or the other button number unchanged.
			if(isUseDelegate)
			{
				itsMouseClickSignal(theButton);
			}else{
				SendMessage("MouseClick", theButton, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	//ホバーメッセージ
	public int MouseOver()
	{
		if(isStayMessageEnable)
		{
			if(isUseDelegate)
			{
				itsMouseStaySignal();
			}else{
				SendMessage("MouseStay", SendMessageOptions.DontRequireReceiver);
			}
		}

		return itsTargetType;
	}

	//マウスイン通知（カーソル形状変更用に、参照したターゲットのタイプを返す）
	public int MouseIn()
	{
		if(isEnterMessageEnable)
		{
			if(isUseDelegate)
			{
				itsMouseEnterSignal(true);
			}else{
				SendMessage("MouseEnter", SendMessageOptions.DontRequireReceiver);
			}
		}
		return itsTargetType;
	}

	//マウスアウト通知
	public void MouseOut()
	{
		// Entering and leaving share one flag, and the delegate tells them apart by its true or
		// false argument.
		if(isEnterMessageEnable)
		{
			if(isUseDelegate)
			{
				itsMouseEnterSignal(false);
			}else{
				SendMessage("MouseExit", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	//ホールドメッセージ（マウスボタン押しっぱなしの状態）
	public void MouseHold(int theButton)
	{
		if(isHoldMessageEnable)
		{
			if(isUseDelegate)
			{
				itsMouseHoldSignal(theButton);
			}else{
				SendMessage("MouseHold", theButton, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	//ターゲットの種別を設定する
	public void SetTargetType(int theValue)
	{
		itsTargetType = theValue;
	}
	
	//ターゲットのタイプを外部に通知する（カーソル形状を動的に切り替える際に使う
	public int RefTargetType()
	{
		return itsTargetType;
	}

	//クリックした時のメッセージの引数の型とデリゲートのダミーの実体の型を合わせる
	private void DummyAction(int theValue){}
}
