/*
 * Shows the mode menu that MasterController opens. MenuStart dims the lights through
 * LightingManager, waits until they report ready, shows the dialog (phase 2), and waits until a
 * button sets phase 4. OnGUI turns clicks into itsSelection and phase changes, with a help view in
 * phase 3. When the menu ends, lighting is restored unless quit was chosen, and the selection is
 * published through RefResult, which stays -1 while the menu runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] public class MenuManager : MonoBehaviour
{
	/// ライティング管理
	public LightingManager itsLightingManager;
	/// ボタンスタイル
	public GUIStyle itsMenuBtnStile;
	/// メニューダイアログスプライト
	public Texture2D itsMenuDlgPicture;
	/// ヘルプテキスト
	public TextAsset[] itsHelpText;
	/// バージョンテキスト
	public TextAsset itsVersionText;
	/// ヘルプ表示スタイル
	public GUIStyle itsHelpStyle;
	/// ヘルプマークピクチャ
	public Texture2D itsHelpMarkPicture;
	/// ガイド表示スタイル
	public GUIStyle itsGuideStyle;
	/// バージョン表示スタイル
	public GUIStyle itsVersionStyle;
	
	/// 選択結果
	private int itsSelection;
	/// 選択結果
	private int itsResult;
	/// フェーズ
	private int itsPhase;
	/// メニューページ
	private int itsMenuPage;
	/// ボタンコンテント
	private GUIContent itsButtonContent1, itsButtonContent2, itsButtonContent3, itsButtonContent4;
	/// ギズモ行列
	private Matrix4x4 itsGuiMatrix;
	
	/// 目覚ました時
	public void Awake()
	{
		// 選択結果なし
		itsSelection = 0;
		// 結果をクリア
		itsResult = -1;
		// フェーズを初期化
		itsPhase = 0;
		// メニューページ初期化
		itsMenuPage = 0;
		// ボタンコンテント生成
		itsButtonContent1 = new GUIContent("初期化", "抽選器を初期化します。");
		// The second string of each content is its tooltip, which OnGUI shows below the dialog
		// through GUI.tooltip while the pointer is over that button.
		itsButtonContent2 = new GUIContent("終了", "アプリケーションを終了します。");
		itsButtonContent3 = new GUIContent("説明", "説明･情報を表示します。");
		itsButtonContent4 = new GUIContent("戻る", "メニューを閉じます。");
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
		
		// メニュー表示中なら
		if (itsPhase == 2)
		{
			// バージョン表示
			GUI.Label(new Rect(10, 10, 300, 30), itsVersionText.text, itsVersionStyle);
			
			// ダイアログ領域
			GUI.BeginGroup(new Rect(448, 280, 384, 240), itsMenuDlgPicture);
			{
				// メニューボタン
				if (GUI.Button(new Rect( 50, 32, 128, 80), itsButtonContent1, itsMenuBtnStile))
				{	itsSelection = 5;	itsPhase = 4;	}
				
				// Rectangles inside the group are relative to its origin 448, 280. Initialise
				// gives 5 and quit gives 9, while back keeps the 0 that MenuStart set, so
				// MasterController resumes.
				if (GUI.Button(new Rect( 50, 128, 128, 80), itsButtonContent2, itsMenuBtnStile))
				{	itsSelection = 9;	itsPhase = 4;	}
				
				// Help only switches the view to phase 3, and MenuStart keeps waiting because the
				// phase is not 4.
				if (GUI.Button(new Rect( 205, 32, 128, 80), itsButtonContent3, itsMenuBtnStile))
				{	itsPhase = 3;	}
				
				if (GUI.Button(new Rect( 205, 128, 128, 80), itsButtonContent4, itsMenuBtnStile))
				{	itsPhase = 4;	}
			}
			GUI.EndGroup();
			
			// ガイドを表示
			GUI.Label(new Rect(450, 530, 380, 30), GUI.tooltip, itsGuideStyle);
		}
		// ヘルプ表示中なら
		else if (itsPhase == 3)
		{
			// ヘルプあり
			GUI.Label(new Rect(50, 50, 1190, 600), itsHelpText[itsMenuPage].text, itsHelpStyle);
			// ヘルプマーク表示
			GUI.DrawTexture(new Rect(150+itsMenuPage*150, 684, 128, 16), itsHelpMarkPicture);
			// メニューボタン
			if (GUI.Button(new Rect( 150, 708, 128, 80), "機能", itsMenuBtnStile))
			{	itsMenuPage = 0;   }
			// Page buttons sit at x 150 + page × 150, the same x as the mark drawn above (for
			// example page 2 at 450), so itsHelpText needs four entries.
			if (GUI.Button(new Rect( 300, 708, 128, 80), "操作", itsMenuBtnStile))
			{	itsMenuPage = 1;   }
			if (GUI.Button(new Rect( 450, 708, 128, 80), "解説", itsMenuBtnStile))
			{	itsMenuPage = 2;   }
			if (GUI.Button(new Rect( 600, 708, 128, 80), "情報", itsMenuBtnStile))
			{	itsMenuPage = 3;   }
			// Back returns to the dialog without making a selection.
			if (GUI.Button(new Rect( 800, 708, 128, 80), "戻る", itsMenuBtnStile))
			{	itsPhase = 2;		}
		}
	}
	
	/// モード指定メニュー起動
	public IEnumerator MenuStart()
	{
		// 起動待機中なら
		if (0 == itsPhase)
		{
			// フェーズ変更
			itsPhase = 1;
			// 選択をクリア
			itsSelection = 0;
			// 結果をクリア
			itsResult = -1;
			// 画面を暗転
			itsLightingManager.SetDim(true);
			
			// ライティング管理の準備完了まで待機
			while (itsLightingManager.RefPhase() != 2)
			{	// 0.1秒待機
				// The dialog appears only after the lights report phase 2.
				yield return new WaitForSeconds(0.1f);
			}
			
			// 表示フェーズへ
			itsPhase = 2;
			// 選択を待機
			while (itsPhase != 4)
			{	// 0.1秒待機
				// Checked every 0.1 s, so a click reaches the result up to 0.1 s later.
				yield return new WaitForSeconds(0.1f);
			}
			
			// 終了以外なら
			if (itsSelection < 9)
			{
				// 画面を復帰
				itsLightingManager.SetDim(false);
				// ライティング管理の準備完了まで待機
				while (itsLightingManager.RefPhase() != 0)
				{	// 0.1秒待機
					// Quit (9) skips undimming, so the screen stays dark until the application
					// ends.
					yield return new WaitForSeconds(0.1f);
				}
			}
			
			// フェーズを戻す
			itsPhase = 0;
			// 結果を格納
			itsResult = itsSelection;
		}
	}
	
	/// 結果を取得
	public int RefResult()
	{	return itsResult;	}
	
	/// ギズモ設定
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{	itsGuiMatrix = theGuiMatrix;	}
}
