// The menu scenes, built with just the objects, components and field values that their scripts
// look up or read, and their buttons wired as the Inspector would wire them.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Host.Start loads this scene first.
	/// </summary>
	public const string First = "ui_logo";

	// Registers every scene and asset; the world must be empty (Engine.Reset).
	public static void RegisterAll ()
	{
		// Prefabs are built before any scene is registered, so builders that read Prefabs fields
		// find them set when their scene loads.
		Prefabs.Register ();
		Engine.RegisterScene (First, Logo);
		Engine.RegisterScene ("ui00_title_screen", Title);
		Engine.RegisterScene ("ui99_gameSetting", GameSetting);
		Engine.RegisterScene ("ui01_select_level", SelectLevel);
		Engine.RegisterScene ("ui02_character_select", CharacterSelect);
		Engine.RegisterScene ("ui03_endless", EndlessMenu);
		Engine.RegisterScene ("ui03_gacha", Gacha);
		for (int c = 1; c <= 8; c++) {
			// A fresh copy on each pass, so each lambda keeps its own chapter rather than the loop
			// variable.
			int chapter = c;
			// Registers ui04_gameplay_01 to 08 and ui05_story_01 to 08; each builder passes its
			// own scene name and its chapter's spawners.
			Engine.RegisterScene (GameplayName (c), () => Gameplay (GameplayName (chapter), chapter, Prefabs.Spawners [chapter], false));
			Engine.RegisterScene (StoryName (c), () => Story (StoryName (chapter), chapter));
		}
		// Endless gameplay uses chapter 0 and the single endless spawner.
		Engine.RegisterScene ("ui04_gameplay_endless", () => Gameplay ("ui04_gameplay_endless", 0, Prefabs.EndlessSpawner, true));
	}

	/// <summary>
	/// Two-digit numbers: chapter 3 gives ui04_gameplay_03 and ui05_story_03.
	/// </summary>
	public static string GameplayName (int chapter) { return "ui04_gameplay_" + chapter.ToString ("00"); }
	public static string StoryName (int chapter) { return "ui05_story_" + chapter.ToString ("00"); }

	static void Logo ()
	{
		GameObject canvas = CanvasUi ("CanvasLogo");
		CanvasLogo logo = canvas.Add<CanvasLogo> ();
		// The single event fires at the clip's end, at 3 s, carrying the title scene's name.
		Anim (canvas, Clip ("canvasLogo_active", 3f, false, Ev (3f, "AnimationEnd", s: "ui00_title_screen")));
		Btn ("btn_skip", canvas, logo.BtnSkipOnPress);
	}

	static void Title ()
	{
		// The mask starts inactive and is handed to TitleScreen.
		GameObject mask = Ui ("CanvasMask").Hidden ();
		Anim (mask);
		GameObject canvas = CanvasUi ("CanvasTitle");
		TitleScreen title = canvas.Add<TitleScreen> ();
		title.maskAnim = mask;
		Btn ("btn_start", canvas, title.BtnStartGameOnPress);
	}

	static void GameSetting ()
	{
		GameObject canvas = CanvasUi ("CanvasPlayerSetting");
		canvas.Add<AudioSource> ();
		Anim (canvas);
		APCounter ap = canvas.Add<APCounter> ();
		// AP tops out at 35, with recoverTime 3.
		ap.maxPower = 35;
		ap.recoverTime = 3;
		canvas.Add<SceneController> ();
		PlayerSetting setting = canvas.Add<PlayerSetting> ();
		// Six hero ids in steps of 4; charLevel has one entry per job, nine in all.
		setting.charID = new[] { "00", "04", "08", "12", "16", "20" };
		setting.charLevel = new int[9];
		setting.VFXAddCoins = Prefabs.AddCoins;
		GameObject bg = Ui ("bg", canvas);
		Txt ("txt_coin", bg);
		Btn ("btn_add_coin", bg, setting.BtnAddCoin);
		// This scene's CanvasMask stays active and is not referenced by any field here.
		Anim (Ui ("CanvasMask"));
	}

	static void SelectLevel ()
	{
		GameObject canvas = CanvasUi ("CanvasSelectLevel");
		canvas.Add<AudioSource> ();
		ScrollRectSnapLevel snap = canvas.Add<ScrollRectSnapLevel> ();
		LevelSelectController select = canvas.Add<LevelSelectController> ();
		select.levelBG = Img ("bg_level", canvas);
		select.bgSprite = Blanks ("bg_level", 9);
		// Panel and center both sit at x -128; the chapters inside the panel sit 300 apart, so
		// chapter 2 is at local x 600.
		GameObject panel = Ui ("Panel", canvas, -128, 0);
		snap.panel = (RectTransform)panel.transform;
		snap.center = (RectTransform)Ui ("center", canvas, -128, 0).transform;
		snap.SFXSwitch = new AudioClip ();
		snap.VFXNotEnoughAP = Prefabs.NotEnoughAP;
		// Chapter i opens with progress (i - 1) x 5 + 1 and costs (i - 1) x 5 AP; chapter 0 only leads in.
		snap.bttn = new Button[9];
		for (int i = 0; i < 9; i++) {
			Button chapter = Btn ("chapter_" + i, panel, null, i * 300, 0);
			LevelState state = chapter.gameObject.Add<LevelState> ();
			state.StorySceneName = StoryName (i);
			state.SceneName = GameplayName (i);
			// Chapter 3 costs 10 AP and points at ui05_story_03 and ui04_gameplay_03; chapter 0
			// costs nothing.
			state.APCost = i == 0 ? 0 : (i - 1) * 5;
			// stages holds five empty entries, while the five stage images named 1 to 5 sit under
			// the stage child.
			state.stages = new GameObject[5];
			GameObject stages = Ui ("stage", chapter.gameObject);
			for (int s = 1; s <= 5; s++)
				Img (s.ToString (), stages);
			snap.bttn [i] = chapter;
		}
		snap.btnStartLevel = Btn ("btn_start_level", canvas, snap.BtnStartGame);
		// The AP cost text starts at 0 under the start button.
		Txt ("txt_AP_cost", snap.btnStartLevel.gameObject, "0");
		// The arrows pass -1 and 1 for left and right.
		Btn ("btn_arrow_left", canvas, () => snap.BtnArrowOnPress (-1));
		Btn ("btn_arrow_right", canvas, () => snap.BtnArrowOnPress (1));
		Btn ("btn_team", canvas, select.BtnTeamOnPress);
		Btn ("btn_endless", canvas, select.BtnEndless);
		Btn ("btn_gacha", canvas, select.BtnGachaOnPress);
		// The shop is a nested canvas, inactive at start; its CanvasShop is added inline so its
		// back button can be wired, and btn_shop passes the shop object.
		GameObject shop = CanvasUi ("CanvasShop", canvas).Hidden ();
		Anim (shop);
		Btn ("btn_shop_back", shop, shop.Add<CanvasShop> ().BtnBackOnPress);
		Btn ("btn_shop", canvas, () => snap.BtnShopOnPress (shop));
		// The light image is a child of the sound button.
		Img ("light", Btn ("btn_sound_on", canvas, select.BtnSoundOnPress).gameObject);
		PlayerLevelController level = canvas.Add<PlayerLevelController> ();
		level.playerExpBar = Ui ("player_exp_bar", canvas);
		level.txtPlayerLevel = Txt ("txt_player_level", canvas);
		level.txtPlayerExp = Txt ("txt_player_exp", canvas);
		// Two test buttons call LevelSelectController directly.
		Btn ("btn_test_add_schedule", canvas, select.BtnTempAddSchedule);
		Btn ("btn_test_reset_schedule", canvas, select.BtnScheduleReset);
	}

	static void EndlessMenu ()
	{
		GameObject canvas = CanvasUi ("CanvasEndless");
		CanvasEndless endless = canvas.Add<CanvasEndless> ();
		Txt ("txt_top_score", canvas);
		// Start and back are wired to CanvasEndless; txt_top_score is created with no text.
		Btn ("btn_endless_start", canvas, endless.BtnEndlessStart);
		Btn ("btn_endless_back", canvas, endless.BtnBack);
	}

	static void Gacha ()
	{
		GameObject canvas = CanvasUi ("CanvasGachaMenu");
		GachaController gacha = canvas.Add<GachaController> ();
		gacha.price = 100;
		// Btn returns the Button, which is stored as btnGacha.
		gacha.btnGacha = Btn ("btn_gacha_draw", canvas, gacha.BtnGachaOnPress);
		gacha.txtPrice = Txt ("txt_price", canvas);
		gacha.VFXNotEnoughCoins = Prefabs.NotEnoughCoins;
		// The draw panel is a nested canvas, inactive at start; its icon, name text and skip
		// button live under it.
		gacha.canvasGacha = CanvasUi ("CanvasGacha", canvas).Hidden ();
		Anim (gacha.canvasGacha);
		gacha.charIcon = Img ("icon_char", gacha.canvasGacha);
		gacha.txtcharName = Txt ("txt_char_name", gacha.canvasGacha);
		Btn ("btn_gacha_skip", gacha.canvasGacha, gacha.BtnGachaSkipOnPress);
		Btn ("btn_gacha_back", canvas, gacha.BtnBackOnPress);
	}

	static void CharacterSelect ()
	{
		GameObject canvas = CanvasUi ("CanvasCharacter_select");
		Anim (canvas);
		CharacterSelectController select = canvas.Add<CharacterSelectController> ();
		GameObject bgAll = Ui ("bg_all", canvas);
		for (int i = 1; i <= 6; i++)
			Img ("icon_character", Ui (i.ToString ("00"), bgAll));
		GameObject panelChar = Ui ("PanelChar", Ui ("Panel", bgAll), -128, 0);
		select.panelChar = panelChar;
		// A second object named MainGame holds ScrollRectSnap and its AudioSource.
		GameObject main = Ui ("MainGame");
		main.Add<AudioSource> ();
		ScrollRectSnap snap = main.Add<ScrollRectSnap> ();
		snap.panel = (RectTransform)panelChar.transform;
		snap.center = (RectTransform)Ui ("center", canvas, -128, 0).transform;
		snap.SFXSwitch = new AudioClip ();
		for (int id = 0; id < Prefabs.HeroCount; id++) {
			// Cards sit 200 apart and are named by two-digit id: id 13 is at x 2600, with rarely
			// 1, and is named JobNames [4] + "13", as its hero prefab is.
			Button card = Btn (id.ToString ("00"), panelChar, snap.BtnCharOnPress, id * 200, 0);
			CharInfo info = card.gameObject.Add<CharInfo> ();
			info.isFirstChar = id == 0;
			info.rarely = id % 3;
			info.charName = Prefabs.JobNames [id % 9] + id.ToString ("00");
			info.skillInfo = Prefabs.JobNames [id % 9];
			Txt ("text", card.gameObject);
		}
		select.iconRares = Blanks ("icon_rare", 3);
		select.rare = Img ("icon_rare", canvas);
		select.txtCharSkillInfo = Txt ("txt_skill_info", canvas);
		select.txtCharDPS = Txt ("txt_dps", canvas);
		select.txtCharLevel = Txt ("txt_char_level", canvas);
		select.txtGodHp = Txt ("txt_god_hp", canvas);
		Btn ("btn_equip", bgAll, select.BtnCharEquip);
		GameObject slots = Ui ("slots", canvas);
		select.btnSlog = new Button[6];
		for (int i = 1; i <= 6; i++) {
			// Slot buttons 1 to 6 go to indices 0 to 5, each with a disabled select_light image.
			select.btnSlog [i - 1] = Btn (i.ToString (), slots, select.BtnSlogPress);
			Img ("select_light", select.btnSlog [i - 1].gameObject).enabled = false;
		}
		select.dummyBtnUpgrades = Ui ("upgrades", canvas, 0, -300);
		for (int job = 0; job < 9; job++) {
			// Upgrade buttons are named 0 to 8, so names 1 to 6 also match slot buttons; paths
			// such as slots/1 or upgrades/1 tell them apart.
			Button up = Btn (job.ToString (), select.dummyBtnUpgrades, select.BtnCharUpgrade, job * 100, 0);
			Txt ("txt_price", up.gameObject);
			Txt ("txt_add", up.gameObject);
		}
		// btn_lock starts inactive.
		select.btnLock = Ui ("btn_lock", canvas).Hidden ();
		select.VFXUpgradeSpark = Prefabs.UpgradeSpark;
		select.VFXUpgradeSpark2 = Prefabs.UpgradeSpark2;
		select.coin = Prefabs.Coin;
		Ui ("coin_start_pos", canvas, 0, 300);
		Btn ("btn_back", canvas, select.BtnBack1OnPress);
		Btn ("btn_mode2_back", canvas, select.BtnMode2BackOnPress);
		// The upgrade panel is built last, inside this canvas.
		UpgradePanel (canvas);
	}

	static void UpgradePanel (GameObject canvas)
	{
		GameObject panel = Ui ("PanelUpgrade", canvas);
		CharacterUpgradeController upgrade = panel.Add<CharacterUpgradeController> ();
		PasswordController password = panel.Add<PasswordController> ();
		upgrade.VFXNotEnoughCoins = Prefabs.NotEnoughCoins;
		upgrade.VFXUpgradeSpark = Prefabs.UpgradeSpark;
		upgrade.btnChars = new Button[9];
		upgrade.txtCharLevel = new Text[9];
		upgrade.charDataList = new CharacterUpgradeController.CharDataList[9];
		for (int job = 0; job < 9; job++) {
			// A copy on each pass, so each button's lambda keeps its own job.
			int id = job;
			upgrade.btnChars [job] = Btn ("btn_job_" + job, panel, () => upgrade.BtnCharOnPress (id));
			upgrade.txtCharLevel [job] = Txt ("txt_job_level_" + job, panel);
			// charAtk follows the same 10 + 2 × job as Prefabs.Hero, job 5 giving 20; targetCount
			// is 3 for jobs 1 and 5, else 1.
			upgrade.charDataList [job] = new CharacterUpgradeController.CharDataList {
				charAtk = 10 + job * 2, charAtkSpd = 1f, targetCount = job == 1 || job == 5 ? 3 : 1, critRate = 10, critDamage = 2
			};
		}
		upgrade.iconChar = Img ("icon_job", panel);
		Anim (upgrade.iconChar.gameObject);
		// Nine blank job icons, icon_job0 to icon_job8.
		upgrade.iconC = Blanks ("icon_job", 9);
		upgrade.txtCharName = Txt ("txt_job_name", panel);
		upgrade.txtGodHp = Txt ("txt_upgrade_god_hp", panel);
		upgrade.txtAtk = Txt ("txt_atk", panel);
		upgrade.txtAtkSpd = Txt ("txt_atk_spd", panel);
		upgrade.txtTargetCount = Txt ("txt_target_count", panel);
		upgrade.txtCritRate = Txt ("txt_crit_rate", panel);
		upgrade.txtCritDamage = Txt ("txt_crit_damage", panel);
		upgrade.txtUpgradePrice = Txt ("txt_upgrade_price", panel);
		Btn ("btn_upgrade", panel, upgrade.BtnUpdateOnPress);
		// The gift box starts inactive, with its text under msg_box.
		password.msgboxGetGift = Ui ("canvasGetGift", panel).Hidden ();
		Anim (password.msgboxGetGift);
		Txt ("text", Ui ("msg_box", password.msgboxGetGift));
		password.VFXGetGift = new AudioClip ();
	}
}
