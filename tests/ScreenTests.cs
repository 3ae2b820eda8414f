/*
 * Builds screen components in an empty scene, clicks their buttons or runs frames, then checks the
 * loaded level, the quit flag, the events raised and the console log that `Scene` captures. Clicks
 * go through `Click`, which creates a named `SpriteButton` under the handler and sends it
 * `OnMouseUpAsButton`.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : Scene {

	[Fact]
	public void CreditsButtonsGoBackOpenTheLabelsUrlAndRejectOthers() {
		Make<ScreenController>("ScreenController");
		// The URL button must open this label's address, which is why it appears in the log
		// assertion below.
		Make<URLLabel>("URLLabel").url = "http://localhost/credits";
		GameObject credits = Make<CreditsButtonHandler>("Credits").gameObject;
		// The scene change happens on the next frame, so the level name is read only after
		// `Player.Frame`.
		Click(credits, "BackButton");
		Player.Frame();
		Assert.Equal("StartMenu", Application.loadedLevelName);
		Click(credits, "URLButton");
		Click(credits, "HelpButton");
		Assert.Contains("OpenURL: http://localhost/credits", Log.ToString());
		// An unknown button name is reported as an error in the console log and does not throw.
		Assert.Contains("Error: Credits:ButtonHandler: Unhandled button press 'HelpButton'", Log.ToString());
	}

	[Fact]
	public void ExitDialogNoGoesToStartMenuAndYesQuits() {
		Make<ScreenController>("ScreenController");
		GameObject dialog = Make<ExitConfirmationButtonHandler>("ExitDialog").gameObject;
		Click(dialog, "NoButton");
		Player.Frame();
		Assert.Equal("StartMenu", Application.loadedLevelName);
		// Choosing "No" must not quit, even though it changes the scene.
		Assert.False(Player.hasQuit);
		Click(dialog, "YesButton");
		Assert.True(Player.hasQuit);
	}

	[Fact]
	public void ScreenControllerLoadsTheFirstSceneThenScenesWithTheirStateAndEvents() {
		ScreenController screens = Make<ScreenController>("ScreenController");
		screens.firstScene = "StartMenu";
		// The first scene loads only when this flag is set, and only after two frames.
		screens.isRegularGameExecution = true;
		Player.Frame();
		Player.Frame();
		Assert.Equal("StartMenu", Application.loadedLevelName);

		int loaded = 0, loadingScreens = 0;
		screens.SceneLoadedEvent += (sender, args) => ++loaded;
		screens.SecondSceneLoadedEvent += (sender, args) => ++loadingScreens;
		screens.LoadScene("Bridge");
		// `LoadScene` only records the request; the scene loads on the next frame.
		Assert.Equal(ScreenController.LoadState.LoadRequested, screens.GetLoadState());
		Player.Frame();
		Assert.Equal(ScreenController.LoadState.SceneLoaded, screens.GetLoadState());
		Assert.Equal("Bridge", screens.GetCurrentScene());
		Assert.Equal(1, loaded);

		// The loading scene loads first and raises the second event. `Level1` follows on the next
		// frame.
		screens.LoadSceneWithLoadingScene("Loading", "Level1");
		Player.Frame();
		Assert.Equal("Loading", screens.GetCurrentScene());
		Assert.Equal(1, loadingScreens);
		Player.Frame();
		Assert.Equal("Level1", screens.GetCurrentScene());
		// The count rises from 1 to 3 because `SceneLoadedEvent` fires for the loading scene as
		// well as for `Level1`.
		Assert.Equal(3, loaded);
	}

	[Fact]
	public void DefaultScreenshotsMakeRenderTexturesAndReportMissingPictures() {
		DefaultScreenshots shots = Make<DefaultScreenshots>("DefaultScreenshots");
		Texture2D[] six = { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
		shots.region0DefaultScreenshots = shots.region1DefaultScreenshots = shots.region2DefaultScreenshots = shots.region3DefaultScreenshots = six;
		// Region 4 has five empty slots instead of six, which causes the second error in the log.
		shots.region4DefaultScreenshots = new Texture2D[5];
		Player.Frame();
		Assert.Equal(new[] { 512, 384, 960, 720 }, new[] { shots.screenshotTexture.width, shots.screenshotTexture.height, shots.facebookScreenshotTexture.width, shots.facebookScreenshotTexture.height });
		// Carriage returns are removed so the expected text matches on any platform's line
		// endings.
		Assert.Equal("Error: No placeholder slot screenshot defined!\nError: Invalid number of default screenshots for regions!\n", Log.ToString().Replace("\r", ""));
	}

	[Fact]
	public void SingletonIsFoundSearchedAgainAutoCreatedOrReportedMissing() {
		// With no controller in the scene, the lookup returns null and logs an error instead of
		// throwing.
		Assert.Null(UnitySingleton<ScreenController>.GetSingleton());
		Assert.Contains("Error: No singleton componentScreenController found in the scene.", Log.ToString());

		ScreenController first = Make<ScreenController>("First");
		Assert.Same(first, ScreenController.Instance);
		// After the first object is destroyed, `Instance` finds the second one.
		Object.Destroy(first.gameObject);
		ScreenController second = Make<ScreenController>("Second");
		Assert.Same(second, ScreenController.Instance);
		Object.Destroy(second.gameObject);

		GameObject template = Make<ScreenController>("Template").gameObject;
		template.SetActive(false);
		// The template is inactive, so it is not found by the search. Instead, a separate object
		// is created from it and keeps the template's name.
		ScreenController created = UnitySingleton<ScreenController>.GetSingleton(true, template);
		Assert.NotSame(template, created.gameObject);
		Assert.Equal("Template", created.name);
	}
}
