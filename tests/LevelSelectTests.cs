/*
 * Drives the level-select scene from a fresh game whose PlayerPrefs are set first. It checks how
 * saved progress unlocks chapters and stage icons, how the arrows choose a chapter and its AP
 * price, and what starting a level pays and loads. It also checks how AP recovers up to a cap and
 * what the menu, shop, sound, player-level, test and endless buttons do. Results are read back
 * from components, UI text, loaded scene names and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests
{
	static LevelState Chapter (int i) { return World.Get<LevelState> ("chapter_" + i); }

	/// <summary>
	/// Counts the active stage icons 1 to 5 of a chapter, so the result ranges from 0 to 5.
	/// </summary>
	static int Icons (int i) { return Enumerable.Range (1, 5).Count (s => Host.Find ("chapter_" + i + "/stage/" + s).activeSelf); }

	[Theory]
	[InlineData (7, 2, 2)]
	[InlineData (10, 2, 5)]
	[InlineData (1, 1, 1)]
	public void ChaptersOpenFromProgressAndTheViewOpensOnTheCurrentOne (int schedule, int current, int icons)
	{
		// The rows fit five stages to a chapter: schedule 7 is chapter 2 stage 2, 10 is chapter 2
		// stage 5, and 1 is chapter 1 stage 1.
		World.ToLevelSelect (("playerSchedule", schedule));
		ScrollRectSnapLevel snap = World.Get<ScrollRectSnapLevel> ("CanvasSelectLevel");
		Assert.Equal (current, snap.miniButtonNum);
		// The loop starts at chapter_0, so that chapter must also be open with all five icons.
		for (int i = 0; i < current; i++) {
			Assert.False (Chapter (i).isLock);
			Assert.Equal (5, Icons (i));
		}
		Assert.False (Chapter (current).isLock);
		Assert.Equal (icons, Icons (current));
		Assert.True (Chapter (current + 1).isLock);
		Assert.Equal (0, Icons (current + 1));
		Assert.Equal (0, Icons (8));
		// The AP cost is five per chapter after the first: chapter 1 costs 0 and chapter 2 costs
		// 5.
		Assert.Equal (((current - 1) * 5).ToString (), World.Text ("txt_AP_cost"));
		Assert.True (World.Get<Button> ("btn_start_level").interactable);
	}

	[Fact]
	public void ArrowsMoveBetweenChaptersAndTheStartButtonFollows ()
	{
		World.ToLevelSelect ();
		// With no saved progress the view opens on chapter 1, so one press right selects the
		// locked chapter 2, priced 5 and not startable.
		World.Click ("btn_arrow_right");
		Engine.Run (1);
		Assert.Equal (2, World.Get<ScrollRectSnapLevel> ("CanvasSelectLevel").miniButtonNum);
		Assert.Equal ("5", World.Text ("txt_AP_cost"));
		Assert.False (World.Get<Button> ("btn_start_level").interactable);
		Assert.Equal (-728f, World.Get<RectTransform> ("CanvasSelectLevel/Panel").anchoredPosition.x, 0);

		World.Click ("btn_arrow_left");
		World.Click ("btn_arrow_left");
		Assert.False (World.Get<Button> ("btn_start_level").interactable);
	}

	[Theory]
	[InlineData (6, "ui05_story_02", 1)]
	[InlineData (8, "ui04_gameplay_02", 3)]
	public void StartingALevelPaysItsAPAndLoadsTheStoryOnStageOneOrElseTheLevel (int schedule, string scene, int stage)
	{
		// Schedules 6 and 8 both lie in chapter 2, so 5 AP is taken from 12 and saved at once.
		// Stage 1 (schedule 6) goes to the story scene and stage 3 (schedule 8) goes to the level
		// itself.
		World.ToLevelSelect (("playerSchedule", schedule), ("playerAP", 12));
		World.Click ("btn_start_level");
		Assert.Equal (7, World.Get<APCounter> ("CanvasPlayerSetting").currentPower);
		Assert.Equal (7, PlayerPrefs.GetInt ("playerAP"));
		Engine.Run (1.6f);
		Assert.True (World.Loaded (scene));
		Assert.False (World.Loaded ("ui01_select_level"));
		Assert.Equal (stage, World.Get<SceneController> ("CanvasPlayerSetting").curStage);
	}

	[Fact]
	public void TooLittleAPShowsItsEffectAndLoadsNothing ()
	{
		// 4 AP is below chapter 2's price of 5, so the effect appears, and two seconds later level
		// select is still loaded and the AP is untouched.
		World.ToLevelSelect (("playerSchedule", 6), ("playerAP", 4));
		World.Click ("btn_start_level");
		Assert.NotNull (GameObject.Find ("VFXNotEnoughAP(Clone)"));
		Engine.Run (2);
		Assert.True (World.Loaded ("ui01_select_level"));
		Assert.Equal (4, World.Get<APCounter> ("CanvasPlayerSetting").currentPower);
	}

	[Fact]
	public void APComesBackAPointEachRecoverTimeUpToItsMaximumAndThenPaysForADearChapter ()
	{
		// Schedule 36 is chapter 8 stage 1, costing 7 × 5 = 35, so 33 AP falls short. One recover
		// period adds a point and three more add only one, which puts the cap at 35; the second
		// start spends it to 0.
		World.ToLevelSelect (("playerSchedule", 36), ("playerAP", 33));
		APCounter ap = World.Get<APCounter> ("CanvasPlayerSetting");
		World.Click ("btn_start_level");
		Assert.NotNull (GameObject.Find ("VFXNotEnoughAP(Clone)"));
		Engine.Run (ap.recoverTime);
		Assert.Equal (34, ap.currentPower);
		Assert.Equal (34, PlayerPrefs.GetInt ("playerAP"));
		Engine.Run (3 * ap.recoverTime);
		Assert.Equal (35, ap.currentPower);
		Assert.Equal (35, PlayerPrefs.GetInt ("playerAP"));

		World.Click ("btn_start_level");
		Engine.Run (1.6f);
		Assert.True (World.Loaded ("ui05_story_08"));
		Assert.Equal (0, PlayerPrefs.GetInt ("playerAP"));
	}

	[Theory]
	[InlineData ("btn_team", "ui02_character_select")]
	[InlineData ("btn_endless", "ui03_endless")]
	[InlineData ("btn_gacha", "ui03_gacha")]
	public void MenuButtonsSwapScenesUnderTheMask (string button, string scene)
	{
		World.ToLevelSelect ();
		World.Click (button);
		// The mask animation starts on the click, the swap is done within half a second, and the
		// mask then plays its quit state.
		Assert.Equal ("canvasMask_active", World.Get<Animator> ("CanvasMask").currentState);
		Engine.Run (0.5f);
		Assert.True (World.Loaded (scene));
		Assert.False (World.Loaded ("ui01_select_level"));
		Assert.Equal ("canvasMask_quit", World.Get<Animator> ("CanvasMask").currentState);
	}

	[Fact]
	public void ShopSoundPlayerLevelAndTestButtons ()
	{
		World.ToLevelSelect (("playerLevel", 2), ("playerCurExp", 20), ("sound", 1));
		World.Click ("btn_shop");
		Assert.Equal ("canvasShop_active", World.Get<Animator> ("CanvasShop").currentState);
		World.Click ("btn_shop_back");
		Assert.Equal ("canvasShop_quit", World.Get<Animator> ("CanvasShop").currentState);

		World.Click ("btn_sound_on");
		// With sound saved as 1, pressing the on button mutes the listener and saves 0, and the
		// off button restores both.
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal (0, PlayerPrefs.GetInt ("sound"));
		Assert.False (World.Get<Image> ("btn_sound_off/light").enabled);
		World.Click ("btn_sound_off");
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));

		Assert.Equal ("2", World.Text ("txt_player_level"));
		Assert.Equal ("20/80", World.Text ("txt_player_exp"));
		// Level 2 with 20 of 80 experience scales the bar to 20 / 80 = 0.25.
		Assert.Equal (0.25f, Host.Find ("player_exp_bar").transform.localScale.x);

		World.Click ("btn_test_add_schedule");
		Assert.Equal (2, World.Setting.playerSchedule);
		World.Click ("btn_test_reset_schedule");
		Assert.Equal (1, World.Setting.playerSchedule);
		Assert.Equal (1, PlayerPrefs.GetInt ("playerSchedule"));
	}

	[Fact]
	public void EndlessMenuShowsTheRecordStartsAndGoesBack ()
	{
		World.ToLevelSelect (("endlessRecord", 23));
		World.Click ("btn_endless");
		Engine.Run (0.5f);
		Assert.Equal ("第 23 層", World.Text ("txt_top_score"));
		World.Click ("btn_endless_back");
		Engine.Run (0.5f);
		Assert.True (World.Loaded ("ui01_select_level"));

		World.Click ("btn_endless");
		Engine.Run (0.5f);
		// A stage of 4 is set first, so the endless start's reset to 1 can be seen.
		World.Get<SceneController> ("CanvasPlayerSetting").curStage = 4;
		World.Click ("btn_endless_start");
		Assert.False (World.Get<Canvas> ("CanvasPlayerSetting").enabled);
		Assert.Equal (1, World.Get<SceneController> ("CanvasPlayerSetting").curStage);
		Engine.Run (0.5f);
		Assert.True (World.Loaded ("ui04_gameplay_endless"));
		Assert.False (World.Loaded ("ui03_endless"));
	}

	[Fact]
	public void EditSceneLoadsOneSceneAndUnloadsAnother ()
	{
		World.ToLevelSelect ();
		// EditScene takes the scene to load first and the one to unload second, and one frame
		// completes both.
		World.Get<SceneController> ("CanvasPlayerSetting").EditScene ("ui03_gacha", "ui01_select_level");
		Engine.Frame ();
		Assert.True (World.Loaded ("ui03_gacha"));
		Assert.False (World.Loaded ("ui01_select_level"));
	}
}
