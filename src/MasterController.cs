/*
 * Runs the bingo drum as a phase machine: itsPhase holds the current step, and each PhaseNAction
 * coroutine sets it at once, drives the drum motor or the balls, waits by polling, then starts the
 * next step. At start the balls are laid out (phase 2), the drum is made ready, and phase 0 waits
 * for input. A draw (3) spins the drum and opens a short catch window (4), and the first number
 * caught there goes to ScoreManager. The menu (8) can lead to a reset (5, 1, 2) or to quitting
 * (9).
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ScoreManager and MenuManager are taken from this same GameObject in Awake, and BingoNumberAction
/// gets this instance as its owner there, so those components must sit beside this one.
/// </summary>
[System.Serializable] public class MasterController : MonoBehaviour
{
	/// ドラムモーター
	public DrumMotor itsDrumMotor;
	/// 取得領域
	public Transform itsCaptureTrigger;
	/// ビンゴ球
	public BingoNumberAction[] itsBingoNumber;
	/// 情報スタイル
	public GUIStyle itsInfoStyle;
	/// 終了スタイル
	public GUIStyle itsQuitStyle;
	/// 操作ガイド１
	public Texture2D itsOperationGuide1Picture;
	/// 操作ガイド２
	public Texture2D itsOperationGuide2Picture;
	
	/// スコア管理
	private ScoreManager itsScoreManager;
	/// メニュー管理
	private MenuManager itsMenuManager;
	/// フェーズ
	private int itsPhase;
	/// キャッチ数
	private int itsCatchNumber;
	/// キャッチ可否
	private bool isCatchAvail;
	/// 復元モード
	private bool isRestoreMode;
	/// ボタンコマンド
	private int itsButtonCommand;
	/// ギズモ行列
	private Matrix4x4 itsGuiMatrix;
	
	/// 目覚ました時
	public void Awake()
	{
		// スコア管理を登録
		itsScoreManager = GetComponent<ScoreManager>();
		// メニュー管理を登録
		itsMenuManager = GetComponent<MenuManager>();
		// マスター参照設定
		BingoNumberAction.SetOwner(this);
		// フェーズを初期化
		itsPhase = -1;
		// キャッチ数をクリア
		itsCatchNumber = 0;
		// キャッチを不許可に
		SetCatchAvail(false);
		// 復元モードを解除
		isRestoreMode = false;
		// ボタンコマンドを解除
		itsButtonCommand = 0;
	}
	
	/// 開始時
	public IEnumerator Start()
	{
		// 行列情報格納領域を生成
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		
		// フェードイン待機
		yield return new WaitForSeconds(1);
		
		// 得点をクリア
		itsScoreManager.ClearScore();
		// ビンゴ球領域へ
		StartCoroutine(Phase2Action());
	}
	
	/// 更新時
	public void Update()
	{
		// 抽選待機中なら
		if (itsPhase == 0)
		{
			// Commands from ButtonCommand win over keyboard input. StartCoroutine runs each phase
			// coroutine up to its first yield, so itsPhase leaves 0 in this same frame and a later
			// frame cannot start a second step.
			switch (itsButtonCommand)
			{
			case 1: 	// 抽選実行
				StartCoroutine(Phase3Action());break;
			// Restore mode makes Phase2Action call ReenterField instead of GoHome and GoField, and
			// Phase2Action clears the flag when it is done.
			case 2:		// 初期化を選択
				// 初期化動作を開始
				isRestoreMode = true;
				StartCoroutine(Phase1Action());break;
			default:
				if (Input.GetButtonDown("ShowMenu"))
				{	// メニュー起動ボタンならモードメニューを起動
					// A Void press in the same frame cancels the menu key, and the draw key below
					// is cancelled the same way.
					if (!Input.GetButtonDown("Void"))	StartCoroutine(Phase8Action());
				}
				else
				{	// 次へボタンなら抽選処理を実行
					// Once 75 numbers are scored, no draw is taken from the keyboard, which
					// matches IsButtonAvail and the second guide picture.
					if (itsScoreManager.RefCatchCount() < 75 
					&&	Input.GetButtonDown("NextNumber") 
					&&	!Input.GetButtonDown("Void"))	StartCoroutine(Phase3Action());
				}
			break;
			}
		}
		// 受付済みボタンを破棄
		itsButtonCommand = 0;
	}
	
	/// ギズモ描画時
	public void OnGUI()
	{
		// 行列を変更
		GUI.matrix = itsGuiMatrix;
		
		// フェーズで分岐
		switch (itsPhase)
		{
		// The guide switches on the scored count, so a count of 74 still shows guide 1 and 75
		// shows guide 2.
		case 0:
			// 残り球の数で表示を切り替え
			if (itsScoreManager.RefCatchCount() < 75)
			{	// 74球以下なら操作ガイド１
				GUI.DrawTexture(new Rect(930, 760, 320, 32), itsOperationGuide1Picture);
			}
			else
			{	// 75球以上なら操作ガイド２
				GUI.DrawTexture(new Rect(930, 760, 320, 32), itsOperationGuide2Picture);
			}
			break;
		// Phase 9 lasts 0.5 s before Application.Quit, and the editor ignores Quit, so this label
		// asks the user to close the window there.
		case 9:
			// エディタ実行なら情報表示
			if (Application.isEditor)
			{	GUI.Label(new Rect(100, 350, 1080, 100), "ウインドウを閉じて下さい。", itsQuitStyle);	}
			break;
		}
	}
	
	/// 番号キャッチ
	public void CatchNumber(int theNumber)
	{
		// キャッチ可能なら
		if (isCatchAvail)
		{	// キャッチ不許可に
			// Catching turns off on the first accepted number, so at most one number is taken in
			// each 1.54 s window that Phase4Action opens, and later calls are dropped.
			SetCatchAvail(false);
			// キャッチ番号を格納
			itsCatchNumber = theNumber;
			// スコア管理へ通知
			itsScoreManager.CatchNumber(theNumber);
			// キャッチ音発生
			GetComponent<AudioSource>().Play();
		}
	}
	
	/// 抽選待機動作
	private void Phase0Action()
	{
		// フェーズ変更
		itsPhase = 0;
		// ビンゴ球を保持モードに
		SetHoldMode(true);
	}
	
	/// ドラム初期位置待機
	private IEnumerator Phase1Action()
	{
		// フェーズ変更
		itsPhase = 1;
		// ビンゴ球を保持モードを解除
		SetHoldMode(false);
		
		// ドラムを初期位置へ
		itsDrumMotor.Rest();
		// ドラムの到着まで待機
		while (itsDrumMotor.RefPhase() != 0)	yield return new WaitForSeconds(0.1f);
		
		// ビンゴ球領域へ
		StartCoroutine(Phase2Action());
	}
	
	/// ビンゴ球領域へ
	private IEnumerator Phase2Action()
	{
		// フェーズ変更
		itsPhase = 2;
		
		// フィールドへ移動待機
		yield return new WaitForSeconds(0.5f);
		
		// インデックス定義
		int theIndex;
		
		// 復元モードなら
		if (isRestoreMode)
		{
			// 全ボールを待機位置に
			for (theIndex = 1;theIndex < 76;theIndex++) itsBingoNumber[theIndex].GoStandby();
			// フィールド再配置
			theIndex = 1;
			// Balls are brought back one at a time by ball number 1 to 75, so itsBingoNumber is
			// indexed by number and needs at least 76 entries. Only balls whose ReenterField
			// returns true are waited for.
			while (theIndex < 76)
			{	// 再配置した球が移動完了位置に達するまで待機
				if (itsBingoNumber[theIndex].ReenterField())
				{	// 移動完了待機
					// The next ball waits until this one has fallen to y 0.35 or lower, so balls
					// enter in turn rather than all at once.
					yield return new WaitForSeconds(0.05f);
					while ( 0.35f < itsBingoNumber[theIndex].transform.position.y )    yield return null;
				}
				theIndex++;
			}
			// 復元モードを解除
			isRestoreMode = false;
		}
		else
		{
			// すべてのビンゴ球をホームに
			for (theIndex = 1;theIndex < 76;theIndex++) itsBingoNumber[theIndex].GoHome();
			// フィールドへ移動
			theIndex = 1;
			// Every ball is sent and waited for, so this loop takes at least 75 × 0.05 s = 3.75 s
			// before the drum is made ready.
			while (theIndex < 76)
			{	itsBingoNumber[theIndex].GoField();
				// レーンへの移動完了位置に到達するまで待機
				yield return new WaitForSeconds(0.05f);
				while ( 0.35f < itsBingoNumber[theIndex].transform.position.y )    yield return null;
				theIndex++;
			}
		}
		
		// 時間待機
		yield return new WaitForSeconds(0.5f);
		
		// ドラムを準備位置へ
		itsDrumMotor.Ready();
		// ドラムの到着まで待機
		while (itsDrumMotor.RefPhase() != 2)	yield return new WaitForSeconds(0.1f);
		
		// 操作待機までウェイト
		while (!itsDrumMotor.IsOperationAvail())	yield return new WaitForSeconds(0.1f);
		
		// 抽選待機
		Phase0Action();
	}
	
	///	抽選実行
	private IEnumerator Phase3Action()
	{
		// フェーズ変更
		itsPhase = 3;
		// ビンゴ球を保持モードを解除
		SetHoldMode(false);
		
		// 回転開始
		itsDrumMotor.Turn();
		// ドラムの到着まで待機
		while (itsDrumMotor.RefPhase() != 2)	yield return new WaitForSeconds(0.1f);
		
		// 取出し待機
		StartCoroutine(Phase4Action());
	}
	
	///	取出し待機
	private IEnumerator Phase4Action()
	{
		// フェーズ変更
		itsPhase = 4;
		// キャッチナンバーをクリア
		itsCatchNumber = 0;
		
		// キャッチ許可
		SetCatchAvail(true);
		// 1.54秒待機
		yield return new WaitForSeconds(1.54f);
		// キャッチ不許可
		SetCatchAvail(false);
		
		// キャッチビンゴ球が有効な値なら
		if (0 < itsCatchNumber)
		{	itsBingoNumber[itsCatchNumber].GoHome();	}
		
		// 操作待機までウェイト
		while (!itsDrumMotor.IsOperationAvail())	yield return new WaitForSeconds(0.1f);
		
		// 次抽選待機
		Phase0Action();
	}
	
	///	初期化
	private IEnumerator Phase5Action()
	{
		// フェーズ変更
		itsPhase = 5;
		
		// 0.25秒待機
		yield return new WaitForSeconds(0.25f);
		
		// 得点をクリア
		itsScoreManager.ClearScore();
		
		// 0.25秒待機
		yield return new WaitForSeconds(0.25f);
		
		// 配置行動
		StartCoroutine(Phase1Action());
	}
	
	/// モード指定メニュー待機
	private IEnumerator Phase8Action()
	{
		// 選択結果
		int theResult;
		
		// フェーズ変更
		itsPhase = 8;
		// メニュー起動
		StartCoroutine(itsMenuManager.MenuStart());
		// The menu is polled every 0.1 s. MenuStart resets its result to -1 before its first yield
		// when the menu starts from idle, so the result left by an earlier menu is not read here.
		while (true)
		{	// 0.1秒待機
			yield return new WaitForSeconds(0.1f);
			// 選択結果を取得
			theResult = itsMenuManager.RefResult();
			if (0 <= theResult)
			{	break;	}
		}
		
		// 選択結果で分岐
		switch (theResult)
		{
		// Result 5 clears the score and then relays the balls through Phase1Action, 9 quits, and
		// the back button's 0 or any other value returns to phase 0 with the balls held.
		case 5:		// 初期化
			StartCoroutine(Phase5Action());break;
		case 9:		// 終了
			StartCoroutine(Phase9Action());break;
		default:	// 継続
			Phase0Action();break;
		}
	}
	
	/// 終了
	private IEnumerator Phase9Action()
	{
		// フェーズ変更
		itsPhase = 9;
		
		// 0.5秒待機
		yield return new WaitForSeconds(0.5f);
		
		// アプリケーションを終了
		Application.Quit();
	}
	
	///	キャッチ可否設定
	private void SetCatchAvail(bool theValue)
	{
		// フラグの値を設定
		isCatchAvail = theValue;
		// キャッチトリガーの位置算出
		float theCaptureX = !isCatchAvail ? 0.24f : 0.39f;
		// キャッチトリガーの位置を取得
		Vector3 thePosition = itsCaptureTrigger.position;
		// X座標を更新
		thePosition.x = theCaptureX;
		// キャッチトリガーの位置を更新
		itsCaptureTrigger.position = thePosition;
	}
	
	/// ビンゴ球を保持モード設定
	private void SetHoldMode(bool theValue)
	{
		// インデックス定義
		int theIndex;
		
		// 保持モードなら
		if (theValue)
		{
			// 全ビンゴ球を保持
			for (theIndex = 1;theIndex < 76;theIndex++) itsBingoNumber[theIndex].GoHold();
		}
		else
		{
			// 全ビンゴ球を保持を解除
			for (theIndex = 1;theIndex < 76;theIndex++) itsBingoNumber[theIndex].GoFree();
		}
	}
	
	/// ボタンコマンド
	public void ButtonCommand(int theCommand)
	{
		// ボタンコマンドがまだ受け付けていなければ受付処理に
		if (itsPhase == 0 && itsButtonCommand == 0)
		{	itsButtonCommand = theCommand;	}
	}
	
	/// ボタンコマンド受付状態を取得
	public bool IsButtonAvail()
	{
		// ボタンが受付可能かを算出
		bool isAvail = 0 == itsPhase;
		// 受付可能なら
		if (isAvail)
		{	isAvail = 0 == itsButtonCommand;	}
		// 受付可能なら
		if (isAvail)
		{	isAvail = itsScoreManager.RefCatchCount() < 75;	}
		
		// 結果を返す
		return isAvail;
	}
	
	/// ギズモ設定
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{	itsGuiMatrix = theGuiMatrix;	}
}
