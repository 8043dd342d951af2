/*
 * Boots the first scene with its UIManager, click sounds and background music, then checks the
 * start screen (LogoMAIN with OpeningScene) and the main menu bar reached from it. The helpers
 * chain together: FirstScene builds the scene, Logo runs a frame until LogoMAIN shows, and Menu
 * presses OnLoading and waits for the main UI. Tests cover the loading bar's wait for the tables,
 * the start-screen buttons and the SDK calls they make, menu navigation and the Back path, click
 * sounds muted by the music toggle, MainUIManager's back list, the one-time migration keyed on the
 * version code, and the log switch read from the environment.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The first scene, the start screen (LogoMAIN) and the main menu bar (PublicMenuPanel).
public class StartMenuTests
{
	/// <summary>The first scene as start/ builds it: UI root with UIManager and camera, click sounds, background music.
	/// Returns the click sounds' effect source.</summary>
	static AudioSource FirstScene()
	{
		// start: true lets UIManager's Start run and load the opening scene; sounds: true loads
		// the click clips.
		UIManager ui = TestSetup.NewUI(sounds: true, start: true);
		var bg = new GameObject("MusicManager");
		bg.transform.parent = ui.UIRoot;
		// Built inactive so that the clip and isBackgroundMusic are set before MusicManager wakes.
		bg.SetActive(false);
		bg.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("sound/bg");
		bg.AddComponent<MusicManager>().isBackgroundMusic = true;
		bg.SetActive(true);
		// The second AudioSource on the click-sound object is the one that plays one-shot effects.
		return musicManager.self.GetComponents<AudioSource>()[1];
	}

	static GameObject Panel(string name) { return UIManager.instance.GetPanel(name); }
	static bool Shown(string name) { return UIManager.instance.IsPanelActive(name); }

	/// <summary>Starts the game and runs frames until the start screen shows.</summary>
	static OpeningScene Logo()
	{
		FirstScene();
		Engine.Run(1);
		Assert.True(Shown("LogoMAIN"));
		return Panel("LogoMAIN").GetComponent<OpeningScene>();
	}

	[Fact]
	public void LoadingBarWaitsForConfigThenLogoShowsIdAndMail()
	{
		TestSetup.NewWorld();
		// Two unread mails are set and the tables are marked not loaded; the finally restores both
		// so later tests start clean.
		AldeniaSDK.UnreadMail = 2;
		ConfigManager.Instance.IsLoaded = false;
		try
		{
			FirstScene();
			Engine.Run(1);
			LoadingPanel loading = Panel("Panel_LOADING").GetComponent<LoadingPanel>();
			Assert.True(Shown("Panel_LOADING"));
			// While the tables are loading, the bar holds at 0.99: the opening scene is loaded,
			// but LogoMAIN has not been created.
			Assert.Equal(0.99f, loading.bar.value, 3);
			Assert.Equal("opening", Application.loadedLevelName);
			Assert.Null(Panel("LogoMAIN"));

			ConfigManager.Instance.IsLoaded = true;
			// One frame after the tables are ready, the bar reaches 1 with the label "    100%"
			// (four leading spaces), the loader hides and LogoMAIN appears.
			Engine.Step();
			Assert.Equal(1f, loading.bar.value);
			Assert.Equal("    100%", loading.percent.text);
			Assert.False(Shown("Panel_LOADING"));
			OpeningScene logo = Panel("LogoMAIN").GetComponent<OpeningScene>();
			// The id and mail labels fill in one frame after LogoMAIN appears.
			Engine.Step();
			Assert.Equal("GAMEID:" + AldeniaSDK.Instance.GetUID(), logo.Uid.text);
			Assert.True(logo.mailCntLbl.gameObject.activeInHierarchy);
			Assert.Equal("2", logo.mailCntLbl.text);
			Assert.Empty(Engine.Errors);
		}
		finally { ConfigManager.Instance.IsLoaded = true; AldeniaSDK.UnreadMail = 0; }
	}

	[Fact]
	public void StartScreenButtonsToggleSettingsAndMusicAndReachThePublisher()
	{
		TestSetup.NewWorld();
		OpeningScene logo = Logo();
		AudioSource bgm = MusicManager.self.GetComponent<AudioSource>();
		Assert.False(logo.settingHide.activeSelf);
		// OnSetting toggles the settings panel on and off.
		logo.gameObject.SendMessage("OnSetting");
		Assert.True(logo.settingHide.activeSelf);
		logo.gameObject.SendMessage("OnSetting");
		Assert.False(logo.settingHide.activeSelf);

		Assert.Equal(1f, bgm.volume);
		// OnMusic switches effect volume and background music together between 0 and 1, and
		// musicOff shows while they are off.
		logo.gameObject.SendMessage("OnMusic");
		Assert.Equal(0f, GameRecordUtil.EffectVolumn);
		Assert.Equal(0f, bgm.volume);
		Assert.True(logo.musicOff.activeSelf);
		logo.gameObject.SendMessage("OnMusic");
		Assert.Equal(1f, GameRecordUtil.EffectVolumn);
		Assert.Equal(1f, bgm.volume);
		Assert.False(logo.musicOff.activeSelf);

		AldeniaSDK.Calls.Clear();
		PaymentSDK.Calls.Clear();
		// OnMoreGame goes to PaymentSDK, and each of the other three makes one call on the other
		// SDK type, in click order.
		foreach (string click in new[] { "OnOpenMail", "OnCDKey", "OnKefu", "OnMoreGame" }) logo.gameObject.SendMessage(click);
		Assert.Equal(new[] { "OpenMailPage", "OpenCDKey", "OpenKefu" }, AldeniaSDK.Calls);
		Assert.Equal(new[] { "startMoreGame" }, PaymentSDK.Calls);

		logo.gameObject.SendMessage("OnHelp");
		// Escape leaves Help open, and likewise About, with no exit call. With no panel over the
		// start screen, Escape sends exitGame.
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(Shown("Panel_Help"));
		UIManager.instance.GetPanel("Panel_Help").transform.Find("close").SendMessage("OnClick");
		logo.gameObject.SendMessage("OnAbout");
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(Shown("Panel_ABOUT"));
		Assert.DoesNotContain("exitGame", PaymentSDK.Calls);
		UIManager.instance.GetPanel("Panel_ABOUT").transform.Find("close").SendMessage("OnClick");
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.Contains("exitGame", PaymentSDK.Calls);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OnLoadingLoadsMainUIBehindLoaderThenShowsRolePanelAndMenu()
	{
		TestSetup.NewWorld();
		OpeningScene logo = Logo();
		// OnLoading hides the start screen, shows the loader and creates Panel_MISSION_New hidden,
		// before the main UI scene has loaded.
		logo.gameObject.SendMessage("OnLoading");
		Assert.False(Shown("LogoMAIN"));
		Assert.True(Shown("Panel_LOADING"));
		Assert.NotNull(Panel("Panel_MISSION_New"));
		Assert.False(Shown("Panel_MISSION_New"));
		Assert.False(Shown("Role_Panel"));
		// Half a second finishes the load: the loader hides, the role panel and menu show, and the
		// mission panel stays hidden.
		Engine.Run(0.5f);
		Assert.Equal("main UI", Application.loadedLevelName);
		Assert.False(Shown("Panel_LOADING"));
		Assert.True(Shown("Role_Panel"));
		Assert.True(Shown("PublicMenuPanel"));
		Assert.False(Shown("Panel_MISSION_New"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Starts the game and goes on to the main menu.</summary>
	static PublicMenuPanel Menu()
	{
		Logo().gameObject.SendMessage("OnLoading");
		Engine.Run(0.5f);
		return Panel("PublicMenuPanel").GetComponent<PublicMenuPanel>();
	}

	[Fact]
	public void MenuBarShowsSaveCountsOpensPanelsAndGoesBack()
	{
		TestSetup.NewWorld();
		// Currency is added before the menu is built, so its labels read the saved counts.
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, 1234);
		GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 56);
		PublicMenuPanel menu = Menu();
		Assert.Equal("1234", menu.ShowCurrency.Coin.text);
		Assert.Equal("56", menu.ShowCurrency.Diamond.text);

		// Each of these buttons must replace the role panel and the menu with its target. The
		// screen is rebuilt before each press so every click starts from the same state.
		foreach (var click in new[] { Tuple.Create("ClicktoPet", "Pet_Panel"), Tuple.Create("ClicktoTools", "Tools_Panel"),
			Tuple.Create("StartGame", "Panel_MISSION_New") })
		{
			UIManager.instance.HideAllPanel();
			UIManager.instance.ShowPanel("Role_Panel");
			UIManager.instance.ShowPanel("PublicMenuPanel");
			menu.gameObject.SendMessage(click.Item1);
			Engine.Step();
			Assert.True(Shown(click.Item2), click.Item1);
			Assert.False(Shown("PublicMenuPanel"), click.Item1);
			Assert.False(Shown("Role_Panel"), click.Item1);
		}
		UIManager.instance.HideAllPanel();
		UIManager.instance.ShowPanel("PublicMenuPanel");
		// These buttons open their panel over the menu right away, without a frame; each panel is
		// hidden again before the next click.
		foreach (var click in new[] { Tuple.Create("OnLuckyBeta", "Panel_Lottery"), Tuple.Create("OnSuperGift", "Panel_SuperGift"),
			Tuple.Create("OnBoxOpen", "BoxOpenPanel") })
		{
			menu.gameObject.SendMessage(click.Item1);
			Assert.True(Shown(click.Item2), click.Item1);
			UIManager.instance.HidePanel(click.Item2);
		}

		// Back shows the loader, and half a second later the opening scene and start screen are
		// back.
		menu.gameObject.SendMessage("OnBack");
		Assert.True(Shown("Panel_LOADING"));
		Engine.Run(0.5f);
		Assert.Equal("opening", Application.loadedLevelName);
		Assert.True(Shown("LogoMAIN"));
		Assert.False(Shown("PublicMenuPanel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartGameWithLockedHeroAsksToBuyItInsteadOfOpeningMap()
	{
		TestSetup.NewWorld();
		PublicMenuPanel menu = Menu();
		// OnLeftClick moves the selection from role 1 to role 2, which a new save has not
		// unlocked.
		Panel("Role_Panel").SendMessage("OnLeftClick");
		Assert.Equal(2, GameRecordUtil.GetInt("RoleID"));
		BillingStore.Requests.Clear();
		// Starting with a locked hero sends one request for that hero's charge instead of opening
		// the mission map. With payments failing, the hero stays locked and the menu stays up.
		menu.gameObject.SendMessage("StartGame");
		Assert.Equal(new[] { (int)ChargeID.Role_GTQ }, BillingStore.Requests);
		Assert.False(GameRecordUtil.IsRoleOpen(2));
		Assert.False(Shown("Panel_MISSION_New"));
		Assert.True(Shown("PublicMenuPanel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClicksPlayButtonSoundUnlessMusicIsOff()
	{
		TestSetup.NewWorld();
		AudioSource eff = FirstScene();
		Engine.Run(1);
		GameObject logo = Panel("LogoMAIN");
		// Two button presses play two click one-shots.
		logo.SendMessage("OnSetting");
		logo.SendMessage("OnHelp");
		Assert.Equal(2, eff.OneShots.Count(c => c == musicManager.self.Btnclick));
		// The OnMusic that turns sound off plays no click, and neither do the next two presses, so
		// the count stays at 2. Turning music back on plays its click.
		logo.SendMessage("OnMusic");
		logo.SendMessage("OnSetting");
		logo.SendMessage("OnOpenMail");
		Assert.Equal(2, eff.OneShots.Count);
		logo.SendMessage("OnMusic");
		Assert.Equal(3, eff.OneShots.Count);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MainUIManagerShowsOnlyRolePanelAndBackReopensLastStored()
	{
		TestSetup.NewWorld();
		var root = new GameObject("main UI");
		// Built inactive so the four children and RolePanel exist before MainUIManager wakes;
		// after activation only "role" is active.
		root.SetActive(false);
		MainUIManager main = root.AddComponent<MainUIManager>();
		foreach (string name in new[] { "mission", "role", "tools", "pet" })
			new GameObject(name).transform.parent = root.transform;
		main.RolePanel = root.transform.Find("role").gameObject;
		root.SetActive(true);
		Assert.Equal(new[] { "role" }, Enumerable.Range(0, 4).Select(i => root.transform.GetChild(i).gameObject)
			.Where(g => g.activeSelf).Select(g => g.name));

		GameObject tools = root.transform.Find("tools").gameObject, pet = root.transform.Find("pet").gameObject;
		// OnBack reopens the panel added last (pet) and removes it, and the next OnBack reopens
		// tools, leaving the list empty.
		main.backPanels.Add(tools);
		main.backPanels.Add(pet);
		main.OnBack();
		Assert.True(pet.activeSelf);
		Assert.False(tools.activeSelf);
		main.OnBack();
		Assert.True(tools.activeSelf);
		Assert.Empty(main.backPanels);
	}

	[Fact]
	public void StartMigratesPassedWorldsOncePerVersionCode()
	{
		TestSetup.NewWorld();
		// On first start with world 2 marked passed, the save is migrated: pet 3 is set to level
		// 1, the pass flag is cleared and the current version code is stored.
		GameRecordUtil.SetPassWorld(2);
		FirstScene();
		Engine.Step();
		Assert.Equal(1, Pet_Manager.GetPetLevel(3));
		Assert.False(GameRecordUtil.GetPassWorld(2));
		Assert.Equal(PaymentSDK.getInstance().getVersionCode(), PlayerPrefs.GetInt("VersionCode"));

		// With the same version code already stored, a second start leaves the flag set, so the
		// migration runs once per version code.
		GameRecordUtil.SetPassWorld(2);
		Engine.Restart();
		FirstScene();
		Engine.Step();
		Assert.True(GameRecordUtil.GetPassWorld(2));
	}

	[Fact]
	public void UnknownLogSwitchFallsBackToErrorsOnly()
	{
		try
		{
			// Each value is set before FirstScene so it is read on start: "I" logs the
			// screen-width line, while an unknown value falls back to errors only. The finally
			// clears the variable and resets the log type for the tests that follow.
			foreach (string sw in new[] { "I", "bogus" })
			{
				TestSetup.NewWorld();
				Environment.SetEnvironmentVariable("UNITY_LOG_SWITCH", sw);
				Debug.Lines.Clear();
				FirstScene();
				Assert.Equal(sw == "I", Debug.Lines.Any(l => l.StartsWith("Screen___width")));
			}
		}
		finally { Environment.SetEnvironmentVariable("UNITY_LOG_SWITCH", null); ZPStudio.Log.SetLogType(ZPStudio.Log.LogType.E); }
	}
}
