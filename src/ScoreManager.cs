/*
 * Records drawn numbers, up to 75, rejects any number already recorded, and shows the last number
 * and the count on screen. MasterController passes each caught number to CatchNumber, reads
 * RefCatchCount to stop draws at 75, and calls ClearScore to start over.
 */
using UnityEngine;

[System.Serializable] public class ScoreManager : MonoBehaviour
{
	/// げっと表示スタイル
	public GUIStyle itsDispStyle;
	/// カウント表示スタイル
	public GUIStyle itsInfoStyle;
	
	/// キャッチした番号の格納領域
	private int[] itsCatchNumber;
	/// キャッチ数
	private int itsCatchCount;
	/// 直前キャッチ番号
	private int itsLastNumber;
	/// ギズモ行列
	private Matrix4x4 itsGuiMatrix;
	
	/// 目覚ました時
	public void Awake()
	{
		// キャッチ番号格納領域を確保
		itsCatchNumber = new int[75];
		// キャッチ数をクリア
		itsCatchCount = 0;
		// 直前キャッチ番号をクリア
		itsLastNumber = 0;
	}
	
	/// 起動時
	public void Start()
	{
		// 行列情報格納領域を生成
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	/// ギズモ描画時
	public void OnGUI()
	{
		// 行列を変更
		GUI.matrix = itsGuiMatrix;
		
		// 抽選されたなら
		if (0 < itsLastNumber)
		{
			// 結果を表示
			GUI.Label(new Rect(955, 425, 270, 180), itsLastNumber.ToString(), itsDispStyle);
			
			// 現在のカウント表示
			GUI.Label(new Rect(962, 430, 20, 20), itsCatchCount.ToString(), itsInfoStyle);
		}
	}
	
	/// 番号キャッチ
	public void CatchNumber(int theNumber)
	{
		// 最大値に達していなければ
		if (itsCatchCount < 75)
		{
			// 判定用変数
			int theIndex;
			// Only the first itsCatchCount entries are searched, so ClearScore needs to reset only
			// the count. For example, after 12 is taken, a second 12 is dropped and the count
			// stays 1.
			bool theResult = true;
			// カウントからインデックス領域を求め値の重複を検索
			for ( theIndex = 0 ;theIndex < itsCatchCount ; theIndex++)
			{
				// 過去のものと重複したら
				if (itsCatchNumber[theIndex] == theNumber)
				{
					// 不採用で終了
					theResult = false;
					break;
				}
			}
			// 未検出なら
			if (theResult)
			{
				// 直前キャッチ番号を更新
				itsLastNumber = theNumber;
				// 番号を格納
				itsCatchNumber[itsCatchCount] = theNumber;
				// キャッチ数に加算
				itsCatchCount++;
			}
		}
	}
	
	/// 得点をクリア
	public void ClearScore()
	{
		// キャッチ数をクリア
		itsCatchCount = 0;
		// 直前キャッチ番号をクリア
		itsLastNumber = 0;
	}
	
	/// キャッチ数を取得
	public int RefCatchCount()
	{	return itsCatchCount;	}
	
	/// ギズモ設定
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{	itsGuiMatrix = theGuiMatrix;	}
}
