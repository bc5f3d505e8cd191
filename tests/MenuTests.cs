/*
 * Opens the menu with the ShowMenu input and checks the light level, the drawn dialog and what
 * each menu button does, clicking each one by its drawn text with Play.ClickButton. OpenMenu
 * leaves the menu open after one second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, menu reset, quit and help; then the rules they rest on.
/// </summary>
public class MenuTests
{
	private static float Light()
	{	return Play.Get<Light>("Light").intensity;	}

	private static void OpenMenu()
	{
		Play.Start();
		Play.Press("ShowMenu");
		Engine.Step(1);
	}

	[Fact]
	public void MenuOpensInTheDarkAndBackReturns()
	{
		Play.Start();
		Vector3 thePosition = Play.Get<Transform>("Ball5").position;
		Play.Press("ShowMenu");
		Engine.Step(1);

		Assert.Equal(0, Light());
		// Version text, dialog, the four button labels and an empty last line, which pointing at
		// 終了 fills with its description.
		Assert.Equal(new[] { Play.Get<MenuManager>("Master").itsVersionText.text, "MenuDialog", "初期化", "終了", "説明", "戻る", "" }, Play.Drawn());
		Play.Point("終了");
		Assert.Equal("アプリケーションを終了します。", Play.Drawn().Last());
		Play.ClickButton("戻る");
		Engine.Step(1);
		Assert.Equal(1, Light());
		Assert.Equal(new[] { "OperationGuide1" }, Play.Drawn());
		// The balls stay where they were while the menu is open.
		Assert.Equal(thePosition, Play.Get<Transform>("Ball5").position);
	}

	[Fact]
	public void MenuResetClearsAndRefills()
	{
		Play.Start();
		Play.Press("NextNumber");
		Engine.Step(7);
		Play.Roll(23);
		Engine.Step(2);
		Play.Press("ShowMenu");
		Engine.Step(1);
		Play.ClickButton("初期化");

		// 初期化 sends ball 75 home, to x below -1, within 10 seconds and clears the count. The
		// refill may take up to 40 seconds before the guide returns alone.
		Assert.True(Play.Until(() => Play.Get<Transform>("Ball75").position.x < -1, 10), "ball 75 went home");
		Assert.Equal(0, Play.Get<ScoreManager>("Master").RefCatchCount());
		Assert.True(Play.Until(() => Play.Drawn().Contains("OperationGuide1"), 40));
		Assert.Equal(new[] { "OperationGuide1" }, Play.Drawn());
		Assert.True(Play.Get<Transform>("Ball23").position.y < 0.35f, "ball 23 back in the drum");
	}

	[Fact]
	public void QuitEndsHalfASecondLaterInTheDark()
	{
		OpenMenu();
		Play.ClickButton("終了");

		// Checks at 0.4 and 0.7 seconds after the click bracket the half-second delay before
		// quitting.
		Engine.Step(0.4f);
		Assert.False(Engine.isQuitting);
		Engine.Step(0.3f);
		Assert.True(Engine.isQuitting);
		Assert.Equal(0, Light());
	}

	[Fact]
	public void HelpSwitchesPages()
	{
		OpenMenu();
		TextAsset[] theHelpText = Play.Get<MenuManager>("Master").itsHelpText;
		Play.ClickButton("説明");

		Assert.Equal(theHelpText[0].text, Play.Drawn()[0]);
		// The page marker moves from x 150 to x 300 for the second page.
		Assert.Equal(150, Engine.drawn.Single(theDrawing => theDrawing.text == "HelpMark").rect.x);
		Play.ClickButton("操作");
		Assert.Equal(theHelpText[1].text, Play.Drawn()[0]);
		Assert.Equal(300, Engine.drawn.Single(theDrawing => theDrawing.text == "HelpMark").rect.x);
		Play.ClickButton("戻る");
		Assert.Contains("初期化", Play.Drawn());
	}

	[Fact]
	public void MenuDoesNotOpenWhileDrawing()
	{
		Play.Start();
		Play.Press("NextNumber");
		// ShowMenu comes the frame after a draw press: the light stays at 1 and no dialog is
		// drawn.
		Play.Press("ShowMenu");
		Engine.Step(1);

		Assert.Equal(1, Light());
		Assert.DoesNotContain("MenuDialog", Play.Drawn());
	}

	[Fact]
	public void SecondMenuStartChangesNothing()
	{
		OpenMenu();
		MenuManager theMenuManager = Play.Get<MenuManager>("Master");

		// A second call ends at once, with no steps; the result stays -1 and the open dialog is
		// kept.
		Assert.False(theMenuManager.MenuStart().MoveNext());
		Engine.Step(1);
		Assert.Equal(-1, theMenuManager.RefResult());
		Assert.Contains("MenuDialog", Play.Drawn());
	}

	[Fact]
	public void SetDimDuringAFadeIsIgnored()
	{
		Scene.Build();
		Engine.Step(Engine.FrameTime);
		LightingManager theLightingManager = Play.Get<LightingManager>("Light");
		// SetDim(false) comes 0.2 seconds into the dimming and is ignored: after 0.6 seconds in
		// all, the light is 0 and the phase is 2.
		theLightingManager.SetDim(true);
		Engine.Step(0.2f);
		theLightingManager.SetDim(false);
		Engine.Step(0.4f);

		Assert.Equal(2, theLightingManager.RefPhase());
		Assert.Equal(0, Light());
	}
}
