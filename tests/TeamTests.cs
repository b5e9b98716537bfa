/*
 * Opens the team scene from level select to check hero cards and the equip button, equipping into
 * a slot, the snapping card strip, and job upgrades from two panels. It also checks typed codes
 * for coins or heroes and the gacha draw. Saved PlayerPrefs set the starting coins, ranks, levels
 * and god HP, and results are read from PlayerPrefs, PlayerSetting and UI text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TeamTests
{
	static void ToTeam (params (string key, int value)[] prefs)
	{
		World.ToLevelSelect (prefs);
		World.Click ("btn_team");
		Engine.Run (0.5f);
	}

	static string Card (string id) { return World.Text ("PanelChar/" + id + "/text"); }

	static bool EquipEnabled { get { return World.Get<Button> ("btn_equip").interactable; } }

	[Fact]
	public void CardsShowLockedUsedOrFreeAndChoosingOneShowsItsInfo ()
	{
		ToTeam (("char_24rank", 2));
		// The card text shows status: 04 is in the team, 01 is locked, and 24 is free, marked by a
		// single space.
		Assert.Equal ("已使用", Card ("04"));
		Assert.Equal ("未解鎖", Card ("01"));
		Assert.Equal (" ", Card ("24"));

		World.Click ("PanelChar/01");
		Engine.Frame ();
		Assert.False (EquipEnabled);
		World.Click ("PanelChar/04");
		Engine.Frame ();
		Assert.False (EquipEnabled);
		World.Click ("PanelChar/24");
		Engine.Frame ();
		// Equip is enabled only for the free card, and its rank of 2 is shown as level 3.
		Assert.True (EquipEnabled);
		Assert.Equal ("戰士24 (戰力+20 %)", World.Text ("txt_dps"));
		Assert.Equal ("等級 3", World.Text ("txt_char_level"));
		Assert.Equal ("戰士", World.Text ("txt_skill_info"));
		Assert.Equal ("icon_rare0", World.Get<Image> ("icon_rare").sprite.name);
	}

	[Fact]
	public void EquipPutsTheChosenHeroInTheChosenSlotAndSaves ()
	{
		ToTeam ();
		World.Click ("slots/2");
		World.Click ("PanelChar/24");
		World.Click ("btn_equip");
		// UI slot 2 is charID index 1, saved as charID_1. 04, the hero it replaced, shows as free
		// again.
		Assert.Equal ("24", World.Setting.charID [1]);
		Assert.Equal ("24", PlayerPrefs.GetString ("charID_1"));
		Assert.Equal ("T_24", World.Get<Image> ("bg_all/02/icon_character").sprite.name);
		Assert.Equal ("已使用", Card ("24"));
		Assert.Equal (" ", Card ("04"));
		Assert.False (EquipEnabled);
	}

	[Fact]
	public void TheStripSnapsToTheCardNearestTheCentreAfterADrag ()
	{
		ToTeam ();
		ScrollRectSnap snap = World.Get<ScrollRectSnap> ("MainGame");
		snap.StartDrag ();
		// -128 - 3 × 200 - 30 = -758 lies 30 past card 3, so the strip snaps back to -728, card
		// 3's spot with cards 200 apart.
		snap.panel.anchoredPosition = new Vector2 (-128 - 3 * 200 - 30, 0);
		Engine.Frame ();
		snap.EndDrag ();
		Engine.Run (1);
		Assert.Equal (3, snap.miniButtonNum);
		Assert.Equal (-728f, snap.panel.anchoredPosition.x, 0);
	}

	[Theory]
	[InlineData ("0", 70, 80, 55, "+15%")]
	[InlineData ("3", 270, 280, 51, "+15%")]
	public void UpgradeButtonsPayRaiseTheJobAndGodHp (string job, int price, int nextPrice, int godHp, string bonus)
	{
		ToTeam (("coins", 1000), ("godHp", 50), ("charLevel_" + job, 2));
		// Job 0 at level 2 costs 70 then 80 and raises god HP from 50 to 55. Job 3 costs 270 then
		// 280 and raises it to 51.
		Assert.Equal (price.ToString (), World.Text ("upgrades/" + job + "/txt_price"));
		World.Click ("upgrades/" + job);
		Assert.Equal (1000 - price, PlayerPrefs.GetInt ("coins"));
		Assert.Equal (3, PlayerPrefs.GetInt ("charLevel_" + job));
		Assert.Equal (godHp, PlayerPrefs.GetInt ("godHp"));
		Assert.Equal (nextPrice.ToString (), World.Text ("upgrades/" + job + "/txt_price"));
		Assert.Equal (bonus, World.Text ("upgrades/" + job + "/txt_add"));
		Engine.Run (0.05f);
		Assert.NotNull (GameObject.Find ("coin(Clone)"));
		Engine.Run (1);
		Assert.Null (GameObject.Find ("coin(Clone)"));
	}

	[Fact]
	public void WithTooFewCoinsAnUpgradeChangesNothingAndBackSavesAndLeaves ()
	{
		ToTeam (("coins", 49));
		World.Click ("upgrades/0");
		Assert.Equal (49, World.Setting.coinNum);
		Assert.Equal ("血量 50", World.Text ("txt_god_hp"));

		// Back saves the coin count held in memory, so 77 reaches PlayerPrefs before the scene
		// leaves.
		World.Setting.coinNum = 77;
		World.Click ("btn_back");
		Assert.Equal (77, PlayerPrefs.GetInt ("coins"));
		Engine.Run (0.5f);
		Assert.True (World.Loaded ("ui01_select_level"));
	}

	[Fact]
	public void UpgradePanelShowsAJobAndUpgradesIt ()
	{
		// Job 2 at level 1 costs 100, leaving 50 of 150 and adding 1 god HP. The next price of 110
		// is more than the 50 left, so the second press fails with the effect.
		ToTeam (("coins", 150), ("godHp", 60));
		Assert.Equal ("lv.1", World.Text ("txt_job_level_4"));
		World.Click ("btn_job_2");
		Assert.Equal ("冰法慘慘 LV1", World.Text ("txt_job_name"));
		Assert.Equal ("14", World.Text ("txt_atk"));
		Assert.Equal ("x 100", World.Text ("txt_upgrade_price"));

		World.Click ("btn_upgrade");
		Assert.Equal (50, PlayerPrefs.GetInt ("coins"));
		Assert.Equal (2, PlayerPrefs.GetInt ("charLevel_2"));
		Assert.Equal (61, PlayerPrefs.GetInt ("godHp"));
		Assert.Equal ("lv.2", World.Text ("txt_job_level_2"));
		Assert.Equal ("x 110", World.Text ("txt_upgrade_price"));

		World.Click ("btn_upgrade");
		Assert.Equal (50, World.Setting.coinNum);
		Assert.NotNull (GameObject.Find ("VFXNotEnoughCoins(Clone)"));
	}

	static void Type (string digits)
	{
		World.Click ("btn_job_0");
		foreach (char d in digits)
			World.Click ("btn_job_" + d);
	}

	[Fact]
	public void ACoinCodePaysOnceAndAnUnknownCodeNothing ()
	{
		ToTeam ();
		// A four-digit entry pays nothing, while 12345 pays 100 once and a repeat pays nothing.
		Type ("1234");
		Assert.Equal (0, World.Setting.coinNum);
		Type ("12345");
		Assert.Equal (100, World.Setting.coinNum);
		Assert.Equal ("得到 信仰之力 x 100", World.Text ("msg_box/text"));
		Type ("12345");
		Assert.Equal (100, World.Setting.coinNum);
	}

	[Theory]
	[InlineData ("24876457", "char_01")]
	[InlineData ("15348756", "char_26")]
	[InlineData ("64873154", "char_27")]
	public void AHeroCodeUnlocksItsHeroAndRaisesItsRankOnce (string code, string hero)
	{
		ToTeam ((hero + "rank", 2));
		// Entered twice, each code unlocks its hero and raises its rank from 2 to 3 only once.
		Type (code);
		Type (code);
		Assert.Equal (1, PlayerPrefs.GetInt (hero + "isUnlock"));
		Assert.Equal (3, PlayerPrefs.GetInt (hero + "rank"));
		Assert.True (Host.Find ("canvasGetGift").activeSelf);
	}

	[Fact]
	public void GachaDrawsAHeroForCoinsUnlockingOrRankingItUp ()
	{
		World.ToLevelSelect (("coins", 201));
		World.Click ("btn_gacha");
		Engine.Run (0.5f);
		// With heroes 01 onward locked, exactly one is unlocked after the draw, and 100 coins are
		// taken from 201.
		for (int i = 1; i < Prefabs.HeroCount; i++)
			PlayerPrefs.SetInt ("char_" + i.ToString ("00") + "isUnlock", 0);
		World.Click ("btn_gacha_draw");
		Assert.Equal (101, PlayerPrefs.GetInt ("coins"));
		string drawn = Enumerable.Range (1, Prefabs.HeroCount - 1).Select (i => i.ToString ("00"))
			.Single (id => PlayerPrefs.GetInt ("char_" + id + "isUnlock") == 1);
		// The name line is the job name at id mod 9, then the id and level 1.
		Assert.StartsWith (Prefabs.JobNames [int.Parse (drawn) % 9] + drawn + "(等級 1)", World.Text ("txt_char_name"));

		for (int i = 1; i < Prefabs.HeroCount; i++)
			PlayerPrefs.SetInt ("char_" + i.ToString ("00") + "isUnlock", 1);
		Assert.Equal (0, Enumerable.Range (1, Prefabs.HeroCount - 1).Sum (i => PlayerPrefs.GetInt ("char_" + i.ToString ("00") + "rank")));
		World.Click ("btn_gacha_draw");
		// With every hero unlocked, a draw raises the rank total from 0 to 1 and sets the level-up
		// flag.
		Assert.Equal (1, Enumerable.Range (1, Prefabs.HeroCount - 1).Sum (i => PlayerPrefs.GetInt ("char_" + i.ToString ("00") + "rank")));
		Assert.True (World.Get<Animator> ("CanvasGacha").GetBool ("isLevelUp"));

		World.Click ("btn_gacha_draw");
		// The 1 coin left is short of 100, so the third draw fails and shows the effect.
		Assert.Equal (1, World.Setting.coinNum);
		Assert.NotNull (GameObject.Find ("VFXNotEnoughCoins(Clone)"));
		World.Click ("btn_gacha_back");
		Engine.Run (0.5f);
		Assert.True (World.Loaded ("ui01_select_level"));
	}
}
