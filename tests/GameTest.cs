using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

//エンジンの状態は static なので、テストは1つずつ
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//プレイヤーを人と同じコマンドで動かし、show の画面を読む。HOME はテストごとの一時フォルダ
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A fresh folder per test, so saved records and settings never carry over between tests.
	/// </summary>
	protected readonly string itsHome = Directory.CreateTempSubdirectory("beanstack").FullName;
	protected Player itsPlayer;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("HOME", itsHome);
	}

	public void Dispose()
	{
		Directory.Delete(itsHome, true);
	}

	protected string itsRecordPath => Path.Combine(itsHome, "fenrilix", Scene.itsFolderName, Scene.itsFileName);

	//起動してボタンが有効になるまで待つ
	protected void Launch()
	{
		itsPlayer = new Player();
		// 1.2 s is past the 1.12 s by which Launch_ShowsTitleThenEnablesAllButtons sees the
		// buttons enabled.
		Do("wait 1.2");
	}

	protected string Do(params string[] theCommands)
	{
		return string.Concat(theCommands.Select(aCommand => itsPlayer.Command(aCommand)));
	}

	protected string Show()
	{
		return itsPlayer.Command("show");
	}

	protected static int[] Bowls(string theScreen)
	{
		// A screen without a bowls line gives an empty array, not an exception.
		return Regex.Match(theScreen, @"bowls((?: \d+)*)").Groups[1].Value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	}

	//ほかの3つが足して10か20になるお椀が、答え
	protected static int Odd(int[] theCounts)
	{
		// Example: 1 2 7 4 sums to 14; without the 4 it is 10, so index 3. Returns -1 if no bowl
		// fits.
		return Array.FindIndex(theCounts, aCount => (theCounts.Sum() - aCount) % 10 == 0);
	}

	//4つのお椀に豆が出るまで待って、その画面を返す
	protected string WaitForRound()
	{
		// Gives up after 100 × 0.05 s, about 5 s.
		for (int i = 0; i < 100; i++)
		{
			string aScreen = Show();
			int[] aCounts = Bowls(aScreen);
			if (aCounts.Length == 4 && aCounts.All(aCount => 0 < aCount))
			{
				return aScreen;
			}
			Do("wait 0.05");
		}
		throw new TimeoutException("no round showed");
	}

	//1回選んで、結果の音が鳴った後の画面を返す
	protected string Pick(bool isHit)
	{
		int anOdd = Odd(Bowls(WaitForRound()));
		// The next bowl, wrapping 3 to 0, is always a wrong one.
		return Do("click Bowl_" + (isHit ? anOdd : (anOdd + 1) % 4), "wait 0.2", "show");
	}

	//開始から10回当ててクリアし、記録の後の画面を返す
	protected string PlayToClear()
	{
		Do("click StartButton");
		for (int i = 0; i < 10; i++)
		{
			Pick(true);
		}
		return Do("wait 1", "show");
	}

	protected static string Records(string theScreen)
	{
		return Regex.Match(theScreen, "record panel:(.*)").Groups[1].Value;
	}
}
