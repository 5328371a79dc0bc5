// The player's part: loads the scene (Scene.cs) into the stand-in engine, runs its frames, applies typed
// commands between frames and tells what the screen shows, read from the objects. The tests drive this class
// with simulated time; Program.cs drives it in real time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
	/// <summary>
	/// Seconds of game time that each Frame advances the engine by; wait divides by it to get a
	/// frame count.
	/// </summary>
	private readonly float itsFrameTime;
	private readonly bool isRealTime;
	private readonly GameObject[] itsRoots;
	/// <summary>
	/// Runs from construction, but is read only in real time, where it compares the wall clock with
	/// itsNextFrame.
	/// </summary>
	private readonly Stopwatch itsClock = Stopwatch.StartNew();
	/// <summary>
	/// In real time, this is the wall-clock second at which the current frame should end. It grows
	/// by itsFrameTime each frame, so after a late frame the player sleeps less or not at all and
	/// the next frames catch up, which keeps the average rate. At 1/60 s per frame the third frame
	/// is due at 0.05 s; if the clock reads 0.04 s, the player sleeps 0.01 s.
	/// </summary>
	private double itsNextFrame;
	/// <summary>
	/// Set only by the quit command; hasEnded also turns true when Application reports that the
	/// game has quit.
	/// </summary>
	private bool isClosed;

	public Player(bool theRealTime = false, float theFrameTime = 1f / 60f)
	{
		// The invariant culture makes float.TryParse in Command and the number formats in Show use
		// a dot for decimals on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		//Unity の実行環境では Personal フォルダはホームそのもの（.NET では ~/Documents で、無ければ空になる）
		Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
		isRealTime = theRealTime;
		itsFrameTime = theFrameTime;
		// Engine.Reset must come before Build and Load. It drops the objects, coroutines, time,
		// input, cursor and cached preferences left by an earlier Player, so each new Player, as
		// in the tests, starts at frame zero in a 640x480 window on a 1920x1080 display.
		Engine.Reset(Scene.itsVersion, 1920, 1080, 640, 480);
		itsRoots = Scene.Build();
		Engine.Load(itsRoots);
	}

	public bool hasEnded => isClosed || Engine.hasQuit;

	public void Frame()
	{
		// The engine always steps by the fixed frame time; only the pacing below depends on
		// isRealTime.
		Engine.Step(itsFrameTime);
		if (isRealTime)
		{
			itsNextFrame += itsFrameTime;
			double aRest = itsNextFrame - itsClock.Elapsed.TotalSeconds;
			if (0 < aRest)
			{
				Thread.Sleep(TimeSpan.FromSeconds(aRest));
			}
		}
	}

	//コマンドを1行実行して、表示する文を返す
	public string Command(string theLine)
	{
		// Runs of spaces are dropped and the name is rejoined with single spaces, so "click  Close
		// Button" looks for "Close Button". A blank line does nothing.
		string[] aWords = theLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (aWords.Length == 0)
		{
			return "";
		}
		string aName = string.Join(" ", aWords.Skip(1));
		switch (aWords[0])
		{
		case "show":
			return Show();
		case "click":
			return Click(aName);
		case "slide":
			// The last word is the value and every word between is the name: "slide Audio Slider
			// 0.5" slides "Audio Slider" to 0.5.
			if (aWords.Length < 3 || !float.TryParse(aWords[^1], out float aValue))
			{
				return "usage: slide NAME VALUE\n";
			}
			return Slide(string.Join(" ", aWords[1..^1]), aValue);
		case "resize":
			if (aWords.Length != 3 || !int.TryParse(aWords[1], out int aWidth) || !int.TryParse(aWords[2], out int aHeight) || aWidth < 1 || aHeight < 1)
			{
				return "usage: resize WIDTH HEIGHT\n";
			}
			// Only the screen size changes here; no frame runs, so scripts first see the new size
			// on the next frame.
			Screen.SetResolution(aWidth, aHeight, false);
			return "";
		case "wait":
			if (aWords.Length != 2 || !float.TryParse(aWords[1], out float aSeconds) || aSeconds < 0f)
			{
				return "usage: wait SECONDS\n";
			}
			// Seconds become whole frames by rounding. At 1/60 s, 0.5 s is 30 frames and 0.005 s
			// is 0 frames, which runs none. The loop stops early once the game has ended.
			for (int i = Mathf.RoundToInt(aSeconds / itsFrameTime); 0 < i && !hasEnded; i--)
			{
				Frame();
			}
			return "";
		case "quit":
			// Only this Player is marked closed; nothing in the engine changes, so hasEnded turns
			// true without another frame.
			isClosed = true;
			return "";
		default:
			return "unknown command: " + aWords[0] + " (show, click NAME, slide NAME VALUE, resize W H, wait SECONDS, quit)\n";
		}
	}

	//名前か、名前で終わるパスでオブジェクトを探す
	private GameObject Find(string theName, out string theError)
	{
		// Every object under each root, inactive ones included, is matched by its full path from
		// the root; a destroyed root is skipped.
		var aFound = new List<GameObject>();
		foreach (GameObject aRoot in itsRoots.Where(aRoot => aRoot))
		{
			foreach (Transform aTransform in aRoot.transform.GetComponentsInChildren<Transform>(true))
			{
				string aPath = aTransform.gameObject.name;
				for (Transform aParent = aTransform.parent; aParent; aParent = aParent.parent)
				{
					aPath = aParent.gameObject.name + "/" + aPath;
				}
				// A match is the whole path or a tail that starts after a slash. So "CloseButton"
				// does not match "NoCloseButton", while "WinSizeWindow/CloseButton" picks out one
				// of several CloseButtons.
				if (aPath == theName || aPath.EndsWith("/" + theName))
				{
					aFound.Add(aTransform.gameObject);
				}
			}
		}
		// The error is empty only when exactly one object matched; with none or several, the
		// result is null and the callers return the error.
		theError = aFound.Count == 0 ? "no object named " + theName + "\n"
			: 1 < aFound.Count ? theName + " is not unique: name it with its parent, such as WinSizeWindow/CloseButton\n" : "";
		return aFound.Count == 1 ? aFound[0] : null;
	}

	private string Click(string theName)
	{
		GameObject anObject = Find(theName, out string anError);
		if (!anObject)
		{
			return anError;
		}
		Button aButton = anObject.GetComponent<Button>();
		Toggle aToggle = anObject.GetComponent<Toggle>();
		// When an object has both a Button and a Toggle, the Button is used.
		Selectable aSelectable = (Selectable)aButton ?? aToggle;
		if (aSelectable)
		{
			//人のマウスと同じく、まずポインタをその上（コライダの場所）に動かす。ポインタはそこに残る
			Collider2D aCollider = aSelectable.GetComponentsInChildren<Collider2D>(false).FirstOrDefault();
			if (aCollider)
			{
				// The frame after the move lets scripts read the new pointer position before the
				// click happens.
				Engine.SetMouse(Camera.main.WorldToScreenPoint(aCollider.transform.position), false);
				Frame();
			}
			//UIのイベントシステムと同じく、アクティブで操作可能なときだけ
			if (anObject.activeInHierarchy && aSelectable.interactable)
			{
				if (aButton)
				{
					aButton.onClick.Invoke();
				}
				else
				{
					// A toggle is flipped directly. An inactive or non-interactable one stays as
					// it is, although the pointer has still moved.
					aToggle.isOn = !aToggle.isOn;
				}
				Frame();
			}
			return "";
		}
		// An object without a Button or Toggle needs a Collider2D on itself to take a mouse click.
		if (!anObject.GetComponent<Collider2D>())
		{
			return theName + " cannot be clicked\n";
		}
		//マウスで：ポインタをその場所に動かし、左ボタンを1フレーム押して離す
		Vector3 aPosition = Camera.main.WorldToScreenPoint(anObject.transform.position);
		// Two frames are needed. In the first, Step sees the button held but not held before, so
		// GetMouseButtonDown is true for that frame only; the second frame releases it.
		Engine.SetMouse(aPosition, true);
		Frame();
		Engine.SetMouse(aPosition, false);
		Frame();
		return "";
	}

	private string Slide(string theName, float theValue)
	{
		GameObject anObject = Find(theName, out string anError);
		Slider aSlider = anObject ? anObject.GetComponent<Slider>() : null;
		if (!aSlider)
		{
			return anObject ? theName + " is not a slider\n" : anError;
		}
		// An inactive or non-interactable slider is left alone, and the command still returns no
		// message.
		if (!anObject.activeInHierarchy || !aSlider.interactable)
		{
			return "";
		}
		//ボタンを押したまま動かす：ポインタは画面の隅（どのお椀の上でもない）
		Vector3 aCorner = new Vector3(0f, 0f, 0f);
		Engine.SetMouse(aCorner, true);
		Frame();
		// The start value is read after the press frame. The value then moves in five equal steps
		// with a frame after each, so from 0 to 1 it goes 0.2, 0.4, 0.6, 0.8, 1.
		float aStart = aSlider.value;
		for (int i = 1; i <= 5; i++)
		{
			aSlider.value = aStart + (theValue - aStart) * i / 5f;
			Frame();
		}
		Engine.SetMouse(aCorner, false);
		Frame();
		return "";
	}

	//画面に見えているものを、数行で
	public string Show()
	{
		var aText = new StringBuilder();
		// With no custom cursor texture set, the cursor is reported as arrow.
		aText.Append($"window {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full screen" : "")}, cursor {(Engine.cursor ? Engine.cursor.name : "arrow")}\n");
		Transform aGameUI = Root("GameUI").transform;
		Transform aVersion = aGameUI.Find("VersionText");
		// The title line appears only while a Title root exists and is not destroyed; if
		// VersionText is missing, the line's text is blank.
		if (Root("Title"))
		{
			aText.Append($"title {(aVersion ? aVersion.GetComponent<Text>().text : "")}\n");
		}
		aText.Append("buttons");
		foreach (string aName in new[] { "Start", "Record", "Audio", "WinSize", "Help", "Quit" })
		{
			aText.Append($" {aName}:{(aGameUI.Find(aName + "Button").GetComponent<Button>().interactable ? "on" : "off")}");
		}
		// Tries are counted among all images under TryCountDisplay, hidden ones included, whose
		// sprite is the second entry of GameSpriteProvider.GetTryCount(). The timer is read from
		// its digit sprites by Number.
		int aTries = aGameUI.Find("TryCountDisplay").GetComponentsInChildren<Image>(true).Count(anImage => anImage.sprite == GameSpriteProvider.GetTryCount()[1]);
		aText.Append($"\ntries {aTries}, timer {Number(aGameUI.Find("TimerDisplay"), GameSpriteProvider.GetUiDigitsN())}\n");
		if (aGameUI.Find("TimeOutDisp").gameObject.activeSelf)
		{
			aText.Append("TIME OUT\n");
		}
		if (aGameUI.Find("RecordUpMark").gameObject.activeSelf)
		{
			aText.Append("record up\n");
		}
		Transform aField = Root("GameField").transform;
		string aFails = "";
		aText.Append("bowls");
		for (int i = 0; i < 4; i++)
		{
			Transform aBowl = aField.Find("Bowl_" + i);
			if (aBowl)
			{
				// Each bowl that exists gives the number of its beans whose SpriteRenderer is
				// enabled, inactive beans included. The indices of bowls showing FailDisplay
				// follow, as ", FAIL on 0 2" for bowls 0 and 2.
				aText.Append(" " + aBowl.GetComponentsInChildren<GameBeanAction>(true).Count(aBean => aBean.GetComponent<SpriteRenderer>().enabled));
				aFails += aBowl.Find("FailDisplay").gameObject.activeSelf ? " " + i : "";
			}
		}
		aText.Append(aFails.Length == 0 ? "\n" : $", FAIL on{aFails}\n");
		// TakeSounds empties the record, so each show lists only the sounds played since the
		// previous show, and never lists one twice.
		string[] aSounds = Engine.TakeSounds();
		if (0 < aSounds.Length)
		{
			aText.Append($"sounds {string.Join(", ", aSounds)}\n");
		}
		Transform aSettingUI = Root("SettingUI").transform;
		ShowRecords(aSettingUI.Find("RecordPanel"), aText);
		ShowAudio(aSettingUI.Find("SettingPanel/AudioWindow"), aText);
		ShowWinSize(aSettingUI.Find("SettingPanel/WinSizeWindow"), aText);
		ShowHelp(Root("HelpUI").transform.Find("HelpPanel"), aText);
		return aText.ToString();
	}

	private static void ShowRecords(Transform thePanel, StringBuilder theText)
	{
		if (!thePanel.gameObject.activeInHierarchy)
		{
			return;
		}
		theText.Append("record panel:");
		for (int i = 1; i <= 8; i++)
		{
			theText.Append($" {i}) {Number(thePanel.Find("RecordDisplay" + i), GameSpriteProvider.GetUiDigitsD())}");
		}
		Transform aMarker = thePanel.Find("RecordPrev");
		float aTop = thePanel.Find("RecordDisplay1").localPosition.y;
		// Rows are 30 units apart, counting down from RecordDisplay1. A marker 60 units below the
		// first row is on row 3, and rounding absorbs small offsets.
		theText.Append(aMarker.gameObject.activeSelf ? $", marker on row {Mathf.RoundToInt((aTop - aMarker.localPosition.y) / 30f) + 1}\n" : ", no marker\n");
	}

	private void ShowAudio(Transform theWindow, StringBuilder theText)
	{
		if (!theWindow.gameObject.activeInHierarchy)
		{
			return;
		}
		AudioSource aTestSound = Root("AudioVolume").GetComponent<AudioSource>();
		theText.Append($"audio window: slider {theWindow.Find("AudioSlider").GetComponent<Slider>().value:0.#}, text {theWindow.Find("VolumeText").GetComponent<Text>().text}");
		theText.Append($", listener volume {AudioListener.volume:0.000}, test sound {(aTestSound.isPlaying ? $"playing at {aTestSound.volume:0.00}" : "off")}\n");
	}

	private static void ShowWinSize(Transform theWindow, StringBuilder theText)
	{
		if (!theWindow.gameObject.activeInHierarchy)
		{
			return;
		}
		theText.Append("window size window:");
		// Only active toggles are listed, in hierarchy order.
		foreach (Toggle aToggle in theWindow.GetComponentsInChildren<Toggle>(false))
		{
			theText.Append($" [{aToggle.transform.Find("Label").GetComponent<Text>().text} {(aToggle.isOn ? "on" : "off")} {Enabled(aToggle)}]");
		}
		Rect aViewport = Camera.main.rect;
		theText.Append($"\n  Fit {Enabled(theWindow.Find("FitButton").GetComponent<Button>())}, Reset {Enabled(theWindow.Find("ResetButton").GetComponent<Button>())}");
		theText.Append($", viewport {aViewport.x:0.###} {aViewport.y:0.###} {aViewport.width:0.###} {aViewport.height:0.###}\n");
	}

	private static void ShowHelp(Transform thePanel, StringBuilder theText)
	{
		if (!thePanel.gameObject.activeInHierarchy)
		{
			return;
		}
		//ページは、ヘルプのテクスチャから切り出した位置で分かる
		Sprite aPage = thePanel.Find("Content").GetComponent<Image>().sprite;
		// Integer division places the sprite's rect in a two-column grid of 512-unit cells counted
		// from x 16 and y 578. A rect at x 528, y 578 is page 2, and one at x 16, y 66 is page 3.
		theText.Append(aPage ? $"help panel: page {(578 - (int)aPage.rect.y) / 512 * 2 + ((int)aPage.rect.x - 16) / 512 + 1}, tabs" : "help panel: no page, tabs");
		for (int i = 1; i <= 4; i++)
		{
			theText.Append($" {i}:{Enabled(thePanel.Find("PageButton" + i).GetComponent<Button>())}");
		}
		theText.Append('\n');
	}

	private static string Enabled(Selectable theSelectable)
	{
		return theSelectable.interactable ? "enabled" : "disabled";
	}

	//数字表示を、桁のスプライトから読む（上の桁から、小数点は Dot が見えるとき）
	private static string Number(Transform theDisplay, Sprite[] theDigits)
	{
		string aText = "";
		// Digit3 down to Digit0 are read, most significant first. A sprite at index 0 to 9 is that
		// digit and index 10 is a dash; any other sprite, or one not in theDigits, adds nothing.
		for (int i = 3; 0 <= i; i--)
		{
			int aDigit = Array.IndexOf(theDigits, theDisplay.Find("Digit" + i).GetComponent<Image>().sprite);
			aText += 0 <= aDigit && aDigit < 10 ? aDigit.ToString() : aDigit == 10 ? "-" : "";
		}
		// The dot goes before the last character, and only when two or more characters were read:
		// "123" with Dot shown becomes "12.3".
		if (1 < aText.Length && theDisplay.Find("Dot").gameObject.activeSelf)
		{
			aText = aText.Insert(aText.Length - 1, ".");
		}
		return aText.Length == 0 ? "blank" : aText;
	}

	private GameObject Root(string theName)
	{
		// Destroyed roots are passed over; with no match the result is null.
		return itsRoots.FirstOrDefault(aRoot => aRoot && aRoot.name == theName);
	}
}
