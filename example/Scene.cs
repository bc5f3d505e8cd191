/*
 * Builds the example's scene in code, in place of a loaded scene file. Build resets the engine,
 * then creates the objects, adds their components and fills the fields that link them, such as the
 * drum parts given to DrumMotor and the balls given to MasterController. No script message runs
 * during Build; messages start with the host's first Engine.Step. Roll and ButtonCentre serve the
 * host's roll, point and click commands, and the private helpers make the repeated pieces.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds what the engine's scene would hold: the objects, their components and inspector fields.
/// Awake runs at the first frame, after the fields are set, as when the engine loads a scene.
/// </summary>
public static class Scene
{
	/// 新しいシーンを構築
	public static void Build()
	{
		// Must come first: it marks the objects of an earlier Build destroyed and empties the
		// object list, so GameObject.Find, which returns the first name match, cannot hit a
		// leftover. It also puts the screen back to 1280×800 and reseeds Random.
		Engine.Reset();

		// 帯カメラ
		GameObject theBarCamera = new GameObject("Bar Camera");
		theBarCamera.AddComponent<Camera>();
		ScreenManager theScreenManager = theBarCamera.AddComponent<ScreenManager>();
		// The same size that Engine.Reset gives the screen, so the two match until the host's
		// screen command changes it.
		theScreenManager.itsStandardWidth = 1280;
		theScreenManager.itsStandardHeight = 800;
		theBarCamera.AddComponent<ScreenCapture>();

		// メインカメラ
		GameObject theMainCamera = new GameObject("Main Camera");
		theMainCamera.AddComponent<Camera>();
		theMainCamera.AddComponent<ScreenManagerCamera>();

		// 照明
		GameObject theLight = new GameObject("Light");
		theLight.AddComponent<Light>().intensity = 1;
		LightingManager theLightingManager = theLight.AddComponent<LightingManager>();

		// ドラム：ふたの支点と左右のブロック
		GameObject theDrum = new GameObject("Drum");
		Rigidbody theDrumBody = theDrum.AddComponent<Rigidbody>();
		theDrumBody.isKinematic = true;
		theDrumBody.useGravity = false;
		DrumMotor theDrumMotor = theDrum.AddComponent<DrumMotor>();
		// The drum sits at the origin, so the pivot's world position is also (0, 0.3, 0).
		theDrumMotor.itsCapPivotTransform = Child("CapPivot", theDrum, new Vector3(0, 0.3f, 0)).transform;
		theDrumMotor.itsBlockColliderR = Block("BlockR", theDrum, 0.3f);
		theDrumMotor.itsBlockColliderL = Block("BlockL", theDrum, -0.3f);

		// 取得領域
		GameObject theCapture = new GameObject("Capture");
		// The trigger is a cube 0.1 on a side centred at (0.24, 0, 0), so it spans x 0.19 to 0.29.
		theCapture.transform.position = new Vector3(0.24f, 0, 0);
		BoxCollider theCaptureCollider = theCapture.AddComponent<BoxCollider>();
		theCaptureCollider.isTrigger = true;
		theCaptureCollider.size = Vector3.one * 0.1f;

		// ビンゴ球：左の棚に15個ずつ5段、共有メッシュは10×10の絵の1番目
		GameObject theBalls = new GameObject("Balls");
		theBalls.AddComponent<AudioSource>();
		// Every ball shares this one Mesh. MeshFilter.mesh copies it on first access, so a script
		// that changes one ball's UVs through mesh leaves the others alone.
		Mesh theBallMesh = new Mesh { name = "Ball", uv = new[] { new Vector2(0, 0.9f), new Vector2(0.1f, 0.9f), new Vector2(0, 1), new Vector2(0.1f, 1) } };
		// 76 slots so that the index equals the ball number; slot 0 stays null and balls run 1 to
		// 75.
		BingoNumberAction[] theBingoNumber = new BingoNumberAction[76];
		for (int theNumber = 1; theNumber < 76; theNumber++)
		{
			// Column (n-1)%15 and row (n-1)/15, 0.05 apart. Ball 1 goes to (-2, 0.5), ball 16 to
			// (-2, 0.45) and ball 75 to (-1.3, 0.3), since 74%15 is 14 and 74/15 is 4.
			GameObject theBall = Child("Ball" + theNumber, theBalls,
			                           new Vector3(-2 + 0.05f * ((theNumber - 1) % 15), 0.5f - 0.05f * ((theNumber - 1) / 15), 0));
			theBall.AddComponent<Rigidbody>();
			// A radius of 0.022 is below half the 0.05 spacing, so neighbouring balls do not
			// overlap at the start.
			theBall.AddComponent<SphereCollider>().radius = 0.022f;
			theBall.AddComponent<MeshFilter>().sharedMesh = theBallMesh;
			theBall.AddComponent<UvShifter>();
			theBingoNumber[theNumber] = theBall.AddComponent<BingoNumberAction>();
			theBingoNumber[theNumber].itsNumber = theNumber;
		}

		// マスター
		GameObject theMaster = new GameObject("Master");
		MasterController theMasterController = theMaster.AddComponent<MasterController>();
		ScoreManager theScoreManager = theMaster.AddComponent<ScoreManager>();
		MenuManager theMenuManager = theMaster.AddComponent<MenuManager>();
		theMaster.AddComponent<AudioSource>();
		theMaster.AddComponent<ScreenManagerGui>();
		theMasterController.itsDrumMotor = theDrumMotor;
		theMasterController.itsCaptureTrigger = theCapture.transform;
		theMasterController.itsBingoNumber = theBingoNumber;
		theMasterController.itsInfoStyle = new GUIStyle();
		theMasterController.itsQuitStyle = new GUIStyle();
		theMasterController.itsOperationGuide1Picture = Picture("OperationGuide1");
		theMasterController.itsOperationGuide2Picture = Picture("OperationGuide2");
		theScoreManager.itsDispStyle = new GUIStyle();
		theScoreManager.itsInfoStyle = new GUIStyle();
		theMenuManager.itsLightingManager = theLightingManager;
		theMenuManager.itsMenuBtnStile = new GUIStyle();
		theMenuManager.itsMenuDlgPicture = Picture("MenuDialog");
		// File.ReadAllText throws when a file is missing from the Text folder beside the program,
		// and Build then stops partway through.
		theMenuManager.itsHelpText = new[] { Text("Help1"), Text("Help2"), Text("Help3"), Text("Help4") };
		theMenuManager.itsVersionText = Text("Version");
		theMenuManager.itsHelpStyle = new GUIStyle();
		theMenuManager.itsHelpMarkPicture = Picture("HelpMark");
		theMenuManager.itsGuideStyle = new GUIStyle();
		theMenuManager.itsVersionStyle = new GUIStyle();

		// 筐体ボタン：1は抽選、2は入れ直し
		Button("DrawButton", theMasterController, 1);
		Button("ResetButton", theMasterController, 2);

		// 音量つまみ
		GameObject theVolumeKnob = new GameObject("VolumeKnob");
		theVolumeKnob.AddComponent<AudioSource>();
		theVolumeKnob.AddComponent<LoopAudio>();
		VolumeController theVolumeController = theVolumeKnob.AddComponent<VolumeController>();
		theVolumeController.itsVolumeStyle = new GUIStyle();
		theVolumeKnob.AddComponent<ScreenManagerGui>();
		KnobButton("VolumeUp", theVolumeController, true);
		KnobButton("VolumeDown", theVolumeController, false);
	}

	/// ドラムの物理の代わり：球が受け口（x 0.39、取得領域の高さ）へ転がり出る
	public static void Roll(int theNumber)
	{
		// Both lookups go by name through GameObject.Find. A number outside 1 to 75 finds no ball
		// and throws on GetComponent. Example: Roll(7) moves Ball7's body to (0.39, 0, 0), because
		// Capture's y is 0.
		Transform theCapture = GameObject.Find("Capture").transform;
		GameObject.Find("Ball" + theNumber).GetComponent<Rigidbody>().position = new Vector3(0.39f, theCapture.position.y, 0);
	}

	/// The centre, in screen pixels, of the GUI button last drawn with that text; null when none was.
	public static Vector2? ButtonCentre(string theText)
	{
		// Engine.drawn holds only the last GUI pass, and the text must match exactly. When two
		// buttons share a text, the one drawn last wins.
		Engine.Drawing theButton = Engine.drawn.LastOrDefault(theDrawing => theDrawing.kind == "Button" && theDrawing.text == theText);
		if (theButton == null)	return null;
		// Example: a button at (100, 50) sized 200×40 gives (200, 70).
		return new Vector2(theButton.rect.x + theButton.rect.width / 2, theButton.rect.y + theButton.rect.height / 2);
	}

	/// <summary>
	/// The parent is set first, which keeps the child's world position at the origin. The local
	/// position is then taken relative to the parent.
	/// </summary>
	private static GameObject Child(string theName, GameObject theParent, Vector3 theLocalPosition)
	{
		GameObject theChild = new GameObject(theName);
		theChild.transform.parent = theParent.transform;
		theChild.transform.localPosition = theLocalPosition;
		return theChild;
	}

	private static BoxCollider Block(string theName, GameObject theDrum, float theX)
	{
		GameObject theBlock = Child(theName, theDrum, new Vector3(theX, 0.1f, 0));
		BoxCollider theCollider = theBlock.AddComponent<BoxCollider>();
		theCollider.size = new Vector3(0.05f, 0.1f, 0.1f);
		theBlock.AddComponent<BlockAdjuster>();
		return theCollider;
	}

	/// <summary>
	/// The object has no collider. The host reaches it by name with point or click, and its scripts
	/// then get the mouse messages through Engine.pointer.
	/// </summary>
	private static void Button(string theName, MasterController theOwner, int theCommand)
	{
		GameObject theButton = new GameObject(theName);
		ButtonAction theAction = theButton.AddComponent<ButtonAction>();
		theAction.itsOwner = theOwner;
		theAction.itsLink = theButton.transform;
		theAction.itsCommand = theCommand;
	}

	/// <summary>
	/// The guide picture's name is the button's name plus "Guide", for example "VolumeUpGuide".
	/// </summary>
	private static void KnobButton(string theName, VolumeController theVolumeController, bool isUpButton)
	{
		GameObject theButton = new GameObject(theName);
		VolumeKnobAction theAction = theButton.AddComponent<VolumeKnobAction>();
		theAction.itsVolumeController = theVolumeController;
		theAction.isUpButton = isUpButton;
		theAction.itsGuidePicture = Picture(theName + "Guide");
		theButton.AddComponent<ScreenManagerGui>();
	}

	/// 空の絵（描画はないので名前だけ）
	private static Texture2D Picture(string theName)
	{	return new Texture2D(1, 1) { name = theName };	}

	/// src/Text のテキスト
	private static TextAsset Text(string theName)
	{	return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Text", theName + ".txt"))) { name = theName };	}
}
