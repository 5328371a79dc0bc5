/// <summary>
/// Holds a permutation of 0 to length minus one and its inverse: the indexer gives the value in a
/// slot, and Invert gives the slot holding a value. ShuffleOrder swaps each slot with a different
/// random slot and then rebuilds the inverse.
/// </summary>
public class RandomOrder
{
	//順番記録テーブル
	private int[] itsOrderTable;
	
	//順番をシャッフルした時に逆引きできるように、こちらはスロットのインデックスが値に収められる逆引きテーブル
	private int[] itsInvertTable;
	
	//配列の要素数を覚えておくための変数
	private int itsLength;
	
	//要素数を外部から設定してインスタンスを生成する
	public RandomOrder(int theLength)
	{
		itsLength = theLength;
		
		//要素数分の配列を確保して、初期状態のテーブルを生成
		itsOrderTable = new int[theLength];
		itsInvertTable = new int[theLength];
		for(int i = 0; i < theLength; i++)
		{
			itsOrderTable[i] = i;
			itsInvertTable[i] = i;
		}
	}

	//順番テーブル
	public int this[int theIndex] 
	{
    		get
    		{
       			return itsOrderTable[theIndex];
    		}
	}

	//逆引きテーブルにアクセスするためのメソッド
	public int Invert(int theIndex)
	{
		return itsInvertTable[theIndex];
	}

	//配列の中身をシャッフルする
	public void ShuffleOrder()
	{
		//入れ替える相手がいない
		if(itsLength < 2){ return; }

		int i, j;
		for(i = 0; i < itsLength; i++)
		{
			// The int Range excludes its maximum, so j runs from 0 to length minus two and is
			// shifted up when it reaches i; for length 3 and i 1, j 0 stays 0 and j 1 becomes 2.
			j = UnityEngine.Random.Range(0, itsLength - 1);
			//i ⇔ jで、同じスロットを参照することがないように
			if(i <= j){j++;}

			//シャッフルを適用した順番のテーブルを作る
			int theID = itsOrderTable[i];
			itsOrderTable[i] = itsOrderTable[j];
			itsOrderTable[j] = theID;
		}
		
		//逆引きのテーブルにも同じ様に順序を適用
		for(i = 0; i < itsLength; i++)
		{
			itsInvertTable[itsOrderTable[i]] = i;
		}
	}		
}
