using System;
using Xunit;

//記録表の規則と、そのビット単位の保存形式
public class HighScoreTableTests
{
	private static HighScoreTable Table(params int[] theScores)
	{
		// Rows reads exactly 8 rows, so the size must stay 8.
		var aTable = new HighScoreTable(8);
		foreach (int aScore in theScores)
		{
			aTable.TestScore(aScore);
		}
		return aTable;
	}

	private static int[] Rows(HighScoreTable theTable)
	{
		int[] aRows = new int[8];
		for (int i = 0; i < 8; i++)
		{
			aRows[i] = theTable[i];
		}
		return aRows;
	}

	[Fact]
	public void TestScore_ANewBestGoesFirstAndTheOthersMoveDown()
	{
		HighScoreTable aTable = Table(300, 100);
		Assert.True(aTable.TestScore(200));
		Assert.Equal((1, false), aTable.GetUpdate());
		Assert.True(aTable.TestScore(400));
		Assert.Equal((0, false), aTable.GetUpdate());
		Assert.Equal(new[] { 400, 300, 200, 100, 0, 0, 0, 0 }, Rows(aTable));
	}

	[Fact]
	public void TestScore_TheSameScoreAddsNoRow()
	{
		HighScoreTable aTable = Table(300, 100);
		Assert.True(aTable.TestScore(100));
		// An equal score reports its existing row with true and adds nothing.
		Assert.Equal((1, true), aTable.GetUpdate());
		Assert.Equal(new[] { 300, 100, 0, 0, 0, 0, 0, 0 }, Rows(aTable));
	}

	[Fact]
	public void TestScore_AScoreBelowAllEightIsNotKept()
	{
		HighScoreTable aTable = Table(80, 70, 60, 50, 40, 30, 20, 10);
		Assert.False(aTable.TestScore(5));
		Assert.Equal((-1, false), aTable.GetUpdate());
		Assert.Equal(new[] { 80, 70, 60, 50, 40, 30, 20, 10 }, Rows(aTable));
		// The table is full, so even 0 is below all eight rows.
		Assert.False(aTable.TestScore(0));
	}

	[Fact]
	public void ByteArray_KeepsEachScoreIn14BitsAndLoadsThemBack()
	{
		// 8 scores × 14 bits = 112 bits = 14 bytes; 16383 is the largest value 14 bits hold.
		byte[] aBytes = Table(16383, 10912, 1).MakeByteArray(14);
		Assert.Equal(14, aBytes.Length);
		Assert.Equal(new byte[] { 0xFF, 0x7F }, aBytes[..2]);
		var aLoaded = new HighScoreTable(8);
		aLoaded.LoadByteArray(aBytes, 14);
		Assert.Equal(new[] { 16383, 10912, 1, 0, 0, 0, 0, 0 }, Rows(aLoaded));
	}

	[Fact]
	public void LoadByteArray_DropsEverythingFromTheFirstScoreOutOfOrder()
	{
		byte[] aBytes = new byte[14];
		int[] aScores = { 900, 800, 850, 700, 600, 0, 0, 0 };
		for (int i = 0; i < 8; i++)
		{
			// Writes rows straight into the bytes, past TestScore, so the order can be broken.
			BitArrayUtil.SetInt(aBytes, i * 14, 14, aScores[i]);
		}
		HighScoreTable aTable = Table(5, 4);
		aTable.LoadByteArray(aBytes, 14);
		// 850 above 800 breaks the descending order, so it and every row after it become 0; the
		// earlier 5 and 4 are gone too.
		Assert.Equal(new[] { 900, 800, 0, 0, 0, 0, 0, 0 }, Rows(aTable));
		// Null empties the table.
		aTable.LoadByteArray(null, 14);
		Assert.Equal(new int[8], Rows(aTable));
	}

	[Fact]
	public void BitArrayUtil_APositionOutOfRangeThrows()
	{
		byte[] aBytes = new byte[2];
		// 2 bytes hold bit positions 0 to 15.
		BitArrayUtil.SetBit(aBytes, 15, true);
		Assert.True(BitArrayUtil.GetBit(aBytes, 15));
		Assert.Throws<IndexOutOfRangeException>(() => BitArrayUtil.SetBit(aBytes, 16, true));
		// Bits 10 to 16 run past bit 15.
		Assert.Throws<IndexOutOfRangeException>(() => BitArrayUtil.GetInt(aBytes, 10, 7));
	}
}
