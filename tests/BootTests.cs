/*
 * Drives the boot flow through the test host: the logo scene gives way to the title, the title
 * applies the saved sound setting, Start loads the game settings with level select, and the
 * settings read back the saved progress. Each test starts with World.Start, given saved values as
 * (key, value) pairs. It then moves time with Engine.Run or Engine.Frame and clicks buttons by
 * name. Each assert therefore depends on how much time has passed since the last scene was loaded.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void LogoClipEndsInTheTitleAndSkipLoadsItAtOnce ()
	{
		World.Start ();
		// At 2.9 s the logo scene is still loaded; 0.2 s later, past 3 s, the title has replaced
		// it.
		Engine.Run (2.9f);
		Assert.True (World.Loaded ("ui_logo"));
		Engine.Run (0.2f);
		Assert.True (World.Loaded ("ui00_title_screen"));
		Assert.False (World.Loaded ("ui_logo"));

		// A second fresh start checks the skip path alone: the click loads the title with no time
		// passing.
		World.Start ();
		World.Click ("btn_skip");
		Assert.True (World.Loaded ("ui00_title_screen"));
	}

	[Theory]
	[InlineData (0, 0f)]
	[InlineData (1, 1f)]
	public void TitleAppliesTheSoundSettingAndStartLoadsGameSettingsHalfASecondLater (int sound, float volume)
	{
		World.Start (("sound", sound));
		World.Click ("btn_skip");
		// One frame lets the title apply the sound setting, so 0 gives volume 0 and 1 gives volume
		// 1.
		Engine.Frame ();
		Assert.Equal (volume, AudioListener.volume);

		World.Click ("btn_start");
		Assert.Equal ("canvasMask_active", World.Get<Animator> ("CanvasMask").currentState);
		// The settings scene is absent at 0.4 s and present by 0.6 s, so it loads about half a
		// second after the mask starts.
		Engine.Run (0.4f);
		Assert.False (World.Loaded ("ui99_gameSetting"));
		Engine.Run (0.2f);
		Assert.True (World.Loaded ("ui99_gameSetting"));
		Assert.True (World.Loaded ("ui01_select_level"));
	}

	[Fact]
	public void GameSettingsLoadTheSavedData ()
	{
		World.Start (("coins", 120), ("godHp", 70), ("playerLevel", 3), ("playerCurExp", 40), ("playerAP", 9), ("playerSchedule", 7), ("charLevel_4", 2));
		// Set after World.Start, this changes only the first team place; the other five keep their
		// default ids.
		PlayerPrefs.SetString ("charID_0", "31");
		World.Click ("btn_skip");
		World.Click ("btn_start");
		// One second covers the half-second wait before the settings scene loads.
		Engine.Run (1);

		PlayerSetting setting = World.Setting;
		Assert.Equal (120, setting.coinNum);
		Assert.Equal ("120", World.Text ("bg/txt_coin"));
		Assert.Equal (70, setting.godHp);
		Assert.Equal (3, setting.playerLevel);
		Assert.Equal (40, setting.playerCurExp);
		Assert.Equal (110, setting.playerMaxExp);
		Assert.Equal (9, World.Get<APCounter> ("CanvasPlayerSetting").currentPower);
		Assert.Equal (7, setting.playerSchedule);
		Assert.Equal (2, setting.charLevel [4]);
		Assert.Equal (new[] { "31", "04", "08", "12", "16", "20" }, setting.charID);
	}

	[Fact]
	public void AFreshGameTakesTheScenesTeamAndUnlocksTheBasicHeroes ()
	{
		World.ToLevelSelect ();
		Assert.Equal (new[] { "00", "04", "08", "12", "16", "20" }, World.Setting.charID);
		Assert.Equal (1, World.Setting.playerSchedule);
		Assert.Equal (50, PlayerPrefs.GetInt ("godHp"));
		// Every fourth id from 00 to 28 is unlocked, and 01 stands for the ones that stay locked.
		foreach (string id in new[] { "00", "04", "08", "12", "16", "20", "24", "28" })
			Assert.Equal (1, PlayerPrefs.GetInt ("char_" + id + "isUnlock"));
		Assert.Equal (0, PlayerPrefs.GetInt ("char_01isUnlock"));
	}

	[Fact]
	public void HoldingKey1ResetsProgressAndTheDemoCapsIt ()
	{
		World.ToLevelSelect (("playerSchedule", 12));
		World.Setting.isDemo = true;
		// The demo cap takes effect on the next frame: a saved schedule of 12 becomes 10.
		Engine.Frame ();
		Assert.Equal (10, World.Setting.playerSchedule);

		// After the reset, the setting holds 1 while the saved key reads 0.
		Host.Key ("1", 0);
		Assert.Equal (1, World.Setting.playerSchedule);
		Assert.Equal (0, PlayerPrefs.GetInt ("playerSchedule"));
	}

	[Fact]
	public void CoinsAndPackagesAreAddedAndSaved ()
	{
		World.ToLevelSelect (("char_23rank", 2));
		PlayerSetting setting = World.Setting;
		// The starting coins, the button's grant, 30 and 70 add up to 600. The same total is
		// checked in memory, in storage and on the label.
		World.Click ("btn_add_coin");
		setting.AddCoins (30);
		setting.IAPAddCoins (70);
		Assert.Equal (600, setting.coinNum);
		Assert.Equal (600, PlayerPrefs.GetInt ("coins"));
		Assert.Equal ("600", World.Text ("bg/txt_coin"));
		Assert.NotNull (GameObject.Find ("VFXAddCoins(Clone)"));

		// The mage package unlocks 18, 23 and 30. Hero 18 starts at rank 1, and 23's saved rank
		// goes from 2 to 3.
		setting.IAPMagePackageUnlock ();
		foreach (string id in new[] { "18", "23", "30" })
			Assert.Equal (1, PlayerPrefs.GetInt ("char_" + id + "isUnlock"));
		Assert.Equal (1, PlayerPrefs.GetInt ("char_18rank"));
		Assert.Equal (3, PlayerPrefs.GetInt ("char_23rank"));
	}
}
