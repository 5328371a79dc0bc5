using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

//shared/jobs.md の仕事ごとに1つ、と、その仕事が頼る失敗の道
public class JobTests : GameTest
{
	/// <summary>
	/// The sorted counts of the three bowls other than the odd one must be one of these; each set
	/// sums to 10 or 20.
	/// </summary>
	private static readonly int[][] itsPlaceTable =
	{
		new[] { 1, 2, 7 }, new[] { 1, 3, 6 }, new[] { 1, 4, 5 }, new[] { 2, 3, 5 },
		new[] { 3, 8, 9 }, new[] { 4, 7, 9 }, new[] { 5, 6, 9 }, new[] { 5, 7, 8 },
	};

	private static string Timer(string theScreen)
	{
		return Regex.Match(theScreen, @"timer (\S+)").Groups[1].Value;
	}

	//ゲームが TIME OUT で終わった画面
	private static void AssertTimedOut(string theScreen)
	{
		// Blank timer, emptied bowls and the timeout sound together mark the end; Start is enabled
		// again.
		Assert.Contains("timer blank\nTIME OUT\nbowls 0 0 0 0\nsounds timeout", theScreen);
		Assert.Contains("Start:on", theScreen);
	}

	[Fact]
	public void Launch_ShowsTitleThenEnablesAllButtons()
	{
		// Not Launch, so the title can be seen before the buttons enable.
		itsPlayer = new Player();
		string aScreen = Do("wait 0.5", "show");
		Assert.Contains("title v" + Scene.itsVersion, aScreen);
		Assert.Contains("buttons Start:off Record:off Audio:off WinSize:off Help:off Quit:off", aScreen);
		Assert.Contains("tries 0, timer blank", aScreen);
		// At 1.02 s the title is gone but the buttons are still off; by 1.12 s they are on.
		aScreen = Do("wait 0.52", "show");
		Assert.DoesNotContain("title", aScreen);
		Assert.Contains("Start:off", aScreen);
		aScreen = Do("wait 0.1", "show");
		Assert.Contains("buttons Start:on Record:on Audio:on WinSize:on Help:on Quit:on", aScreen);
	}

	[Fact]
	public void Play_HitsCountDownToAClear()
	{
		Launch();
		Assert.Contains("Start:off", Do("click StartButton", "wait 0.1", "show"));
		string aScreen = WaitForRound();
		Assert.Contains("tries 10, timer blank", aScreen);
		int[] aCounts = Bowls(aScreen);
		int[] aSet = aCounts.Where((aCount, anIndex) => anIndex != Odd(aCounts)).OrderBy(aCount => aCount).ToArray();
		Assert.Contains(itsPlaceTable, aPlace => aPlace.SequenceEqual(aSet));
		aScreen = Pick(true);
		Assert.Contains("sounds hit", aScreen);
		Assert.Contains("timer blank", aScreen);
		// The timer is still blank 0.2 s after the first hit and shows 1.0 at 0.98 s after it.
		aScreen = Do("wait 0.78", "show");
		Assert.Contains("tries 9, timer 1.0\n", aScreen);
		for (int i = 0; i < 9; i++)
		{
			Pick(true);
		}
		aScreen = Do("wait 1", "show");
		Assert.Contains("sounds clear", aScreen);
		Assert.Contains("Start:on", aScreen);
		Assert.Contains("tries 0", aScreen);
		Assert.Contains("1) " + Timer(aScreen) + " ", Records(aScreen));
		// The timer stops at the clear, and that time is row 1 of the records.
		Assert.Equal(Timer(aScreen), Timer(Do("wait 1", "show")));
	}

	[Fact]
	public void Play_ClicksWhileNoRoundWaitsAndStartAgainAreIgnored()
	{
		Launch();
		// Clicks before Start make no sound and start nothing.
		string aScreen = Do("click Bowl_0", "wait 0.2", "show");
		Assert.DoesNotContain("sounds", aScreen);
		Assert.Contains("tries 0", aScreen);
		Do("click StartButton");
		int anOdd = Odd(Bowls(WaitForRound()));
		// Only the first click of a round counts; the second bowl and Start are ignored, so one
		// hit sound.
		aScreen = Do("click Bowl_" + anOdd, "click Bowl_" + (anOdd + 1) % 4, "click StartButton", "wait 0.2", "show");
		Assert.Contains("sounds hit\n", aScreen);
		Assert.Contains("tries 9", Do("wait 0.5", "show"));
	}

	[Fact]
	public void Miss_AddsATryUntilTheGameTimesOutAt16()
	{
		Launch();
		Do("click StartButton");
		int[] aCounts = Bowls(WaitForRound());
		int aMissed = (Odd(aCounts) + 1) % 4;
		string aScreen = Do("click Bowl_" + aMissed, "wait 0.2", "show");
		Assert.Contains("sounds fail", aScreen);
		Assert.Contains("FAIL on " + aMissed, aScreen);
		// The odd bowl keeps its count while FAIL shows; at 1.05 s it is empty, at 1.15 s tries
		// are 11.
		Assert.Equal(aCounts[Odd(aCounts)], Bowls(aScreen)[Odd(aCounts)]);
		Assert.DoesNotContain("FAIL", Do("wait 0.5", "show"));
		Assert.Equal(0, Bowls(Do("wait 0.35", "show"))[Odd(aCounts)]);
		Assert.Contains("tries 11", Do("wait 0.1", "show"));
		for (int i = 0; i < 5; i++)
		{
			Pick(false);
		}
		// After five more misses the game has timed out, showing tries 15 and no record panel.
		aScreen = Do("wait 1.5", "show");
		AssertTimedOut(aScreen);
		Assert.Contains("tries 15,", aScreen);
		Assert.DoesNotContain("record panel", aScreen);
	}

	[Fact]
	public void TimeLimit_EndsAGameLeftAloneAt900Seconds()
	{
		Launch();
		Do("click StartButton");
		WaitForRound();
		// The limit is 900 s: running at 899.9, timed out at 900.1.
		Assert.Equal("899.9", Timer(Do("wait 899.9", "show")));
		AssertTimedOut(Do("wait 0.2", "show"));
	}

	[Fact]
	public void Quit_DuringAGameAbortsItAndTheGameRunsOn()
	{
		Launch();
		Do("click StartButton");
		WaitForRound();
		// Quit in a game ends it like a time out, but the buttons come back and the player keeps
		// running.
		string aScreen = Do("wait 1", "click QuitButton", "wait 0.1", "show");
		AssertTimedOut(aScreen);
		Assert.Contains("buttons Start:on Record:on Audio:on WinSize:on Help:on Quit:on", aScreen);
		Do("wait 1");
		Assert.False(itsPlayer.hasEnded);
	}

	[Fact]
	public void HighScores_AreSavedShownAtTheNextLaunchAndTheSameTimeAddsNoRow()
	{
		Launch();
		string aScreen = PlayToClear();
		string aTime = Timer(aScreen);
		Assert.Contains("record up", aScreen);
		Assert.Contains($"1) {aTime} 2) blank", Records(aScreen));
		Assert.Contains("marker on row 1", aScreen);
		// 14 bytes: 8 rows of 14 bits.
		Assert.Equal(14, new FileInfo(itsRecordPath).Length);

		Launch();
		Assert.Contains($"1) {aTime} 2) blank", Records(Do("click RecordButton", "show")));
		aScreen = Do("click RecordPanel/CloseButton") + PlayToClear();
		// The same clear time again marks row 1 but adds no second row.
		Assert.Contains($"1) {aTime} 2) blank", Records(aScreen));
		Assert.Contains("marker on row 1", aScreen);

		// Starting a new game clears the marker.
		aScreen = Do("click RecordPanel/CloseButton", "click StartButton", "wait 0.1", "click RecordButton", "show");
		Assert.DoesNotContain("record up", aScreen);
		Assert.Contains("no marker", aScreen);
	}

	[Fact]
	public void HighScores_ASlowerTimeThanAllEightOpensNothing()
	{
		var aTable = new HighScoreTable(8);
		for (int i = 0; i < 8; i++)
		{
			// Time in tenths is 10922 minus the score, so these scores show as 1.0 to 1.7 s, all
			// faster than a clear here.
			aTable.TestScore(10922 - (10 + i));
		}
		Directory.CreateDirectory(Path.GetDirectoryName(itsRecordPath));
		byte[] aSaved = aTable.MakeByteArray(14);
		File.WriteAllBytes(itsRecordPath, aSaved);
		Launch();
		Assert.Contains("1) 1.0 2) 1.1 3) 1.2 4) 1.3 5) 1.4 6) 1.5 7) 1.6 8) 1.7,", Records(Do("click RecordButton", "show")));
		string aScreen = Do("click RecordPanel/CloseButton") + PlayToClear();
		Assert.Contains("sounds clear", aScreen);
		Assert.DoesNotContain("record", aScreen);
		// The file is left untouched when no row changes.
		Assert.Equal(aSaved, File.ReadAllBytes(itsRecordPath));
	}

	[Fact]
	public void HighScores_ASavedFileOfAnotherSizeIsIgnored()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(itsRecordPath));
		// 13 bytes instead of 14, so the table starts empty.
		File.WriteAllBytes(itsRecordPath, Enumerable.Repeat((byte)0x55, 13).ToArray());
		Launch();
		Assert.Contains("1) blank 2) blank", Records(Do("click RecordButton", "show")));
	}

	[Fact]
	public void RecordButton_OpensAndClosesThePanel()
	{
		Launch();
		string aScreen = Do("click RecordButton", "show");
		Assert.Contains("record panel: 1) blank", aScreen);
		Assert.Contains("no marker", aScreen);
		Assert.DoesNotContain("record panel", Do("click RecordPanel/CloseButton", "show"));
	}

	[Fact]
	public void Volume_SliderPlaysTheTestSoundAndKeepsItsPosition()
	{
		Launch();
		// Volume is not linear in the slider: 500 gives 0.090, 800 gives 0.391.
		Assert.Contains("audio window: slider 500, text 50, listener volume 0.090, test sound off", Do("click AudioButton", "show"));
		string aScreen = Do("slide AudioSlider 800", "show");
		Assert.Contains("slider 800, text 80, listener volume 0.391, test sound playing at", aScreen);
		Assert.Contains("sounds test", aScreen);
		Assert.Contains("listener volume 0.391, test sound off", Do("wait 1", "show"));
		Assert.DoesNotContain("audio window", Do("click AudioWindow/CloseButton", "show"));

		Launch();
		// The slider position survives a new launch.
		Assert.Contains("audio window: slider 800, text 80, listener volume 0.391", Do("click AudioButton", "show"));
	}

	[Fact]
	public void WindowSize_TogglesResizeFitAndReset()
	{
		Launch();
		string aScreen = Do("click WinSizeButton", "show");
		Assert.Contains("window size window: [640×480 on disabled] [960×720 off enabled] [1280×960 off enabled] [Full Screen off enabled]\n  Fit disabled", aScreen);
		aScreen = Do("click Size2", "wait 1", "show");
		Assert.Contains("window 960x720,", aScreen);
		Assert.Contains("[640×480 off enabled] [960×720 on disabled]", aScreen);
		aScreen = Do("click FullScreen", "wait 1", "show");
		Assert.Contains("window 1440x1080 full screen", aScreen);
		Assert.Contains("[Full Screen on disabled]", aScreen);
		Assert.Contains("viewport 0 0 1 1", aScreen);
		aScreen = Do("resize 800 500", "wait 1", "show");
		// 800×500 is wider than 4:3, so the viewport is 500 × 4/3 ≈ 667 of 800 = 0.833 wide,
		// centred at 0.083; * marks a size that is not a preset.
		Assert.Contains("[Full Screen off enabled] [800×500* on disabled]\n  Fit enabled, Reset enabled, viewport 0.083 0 0.833 1", aScreen);
		//倍率0（基準サイズのモード）でも、フィットは倍率1と同じ
		ScreenManager.FitWindow(0);
		// 664×498 is 4:3, since 664 × 0.75 = 498.
		Assert.Contains("window 664x498,", Do("wait 1", "show"));
		Do("resize 800 500", "wait 1");
		aScreen = Do("click FitButton", "wait 1", "show");
		Assert.Contains("window 664x498,", aScreen);
		Assert.Contains("[664×498* on disabled]\n  Fit disabled, Reset enabled, viewport 0 0 1 1", aScreen);
		aScreen = Do("click ResetButton", "wait 1", "show");
		Assert.Contains("window 640x480,", aScreen);
		Assert.Contains("[640×480 on disabled] [960×720 off enabled] [1280×960 off enabled] [Full Screen off enabled]\n", aScreen);
		Assert.DoesNotContain("window size window", Do("click WinSizeWindow/CloseButton", "show"));
	}

	[Fact]
	public void Help_TabsShowTheirPages()
	{
		Launch();
		Assert.Contains("help panel: page 1, tabs 1:disabled 2:enabled 3:enabled 4:enabled", Do("click HelpButton", "show"));
		Assert.Contains("help panel: page 4, tabs 1:enabled 2:enabled 3:enabled 4:disabled", Do("click PageButton4", "show"));
		Assert.Contains("help panel: page 2,", Do("click PageButton2", "show"));
		Assert.DoesNotContain("help panel", Do("click HelpPanel/CloseButton", "show"));
	}

	[Fact]
	public void Quit_WhileNoGameRunsDisablesTheButtonsAndEnds()
	{
		Launch();
		// Quit with no game disables every button at once; the player ends between 0.1 and 0.6 s
		// later.
		Assert.Contains("buttons Start:off Record:off Audio:off WinSize:off Help:off Quit:off", Do("click QuitButton", "wait 0.1", "show"));
		Assert.False(itsPlayer.hasEnded);
		Do("wait 0.5");
		Assert.True(itsPlayer.hasEnded);
	}

	[Fact]
	public void Cursor_IsTheHandOverWhatCanBeClickedAndNoOverWhatIsDisabled()
	{
		Launch();
		Assert.Contains("cursor hand", Do("click RecordButton", "show"));
		// Over a disabled button the cursor is no.
		Assert.Contains("cursor no", Do("click StartButton", "wait 0.2", "show"));
		Assert.Contains("cursor no", Do("click HelpButton", "click PageButton2", "show"));
		Pick(true);
		string aScreen = Show();
		// Between rounds the cursor is the arrow; it turns to the hand once the bowls show.
		Assert.Contains("cursor arrow", aScreen);
		Assert.Contains("cursor hand", WaitForRound());
		aScreen = Do("click AudioButton", "slide AudioSlider 100", "wait 0.3", "show");
		Assert.Contains("cursor arrow", aScreen);
		// Using the audio window during a round picks no bowl.
		Assert.DoesNotContain("hit", aScreen);
		Assert.DoesNotContain("fail", aScreen);
	}
}
