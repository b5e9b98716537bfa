// The gameplay scenes (one a chapter, and the endless one) and the story scenes.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	static void Gameplay (string sceneName, int chapter, GameObject[] spawners, bool endless)
	{
		// The camera sits at z -10 and is tagged MainCamera, which Host.ScreenPoint reaches
		// through Camera.main to turn world taps into screen points.
		GameObject cam = Go ("Main Camera");
		cam.transform.position = new Vector3 (0, 0, -10);
		cam.tag = "MainCamera";
		cam.Add<Camera> ().orthographicSize = 3.6f;
		// Anim with no clips attaches an Animator with an empty clip list; several objects here
		// get one that way.
		Anim (cam);
		cam.Add<CameraRectFix> ();

		GameObject main = Go ("MainGame");
		main.Add<AudioSource> ();
		MainGame game = main.Add<MainGame> ();
		game.ChapterID = chapter;
		// Rewards grow by 10 a chapter: chapter 3 gives levelExp 50 and rewardCoins 80, and the
		// endless scene, built with chapter 0, gives 20 and 50.
		game.levelExp = 20 + chapter * 10;
		game.rewardCoins = 50 + chapter * 10;
		game.plasticCoinDropRate = 10;
		game.VFXPlasticCoin = Prefabs.PlasticCoin;
		game.spawners = spawners;
		// Both arrays hold six empty entries, one per slot built below.
		game.slogs = new GameObject[6];
		game.charLV2 = new GameObject[6];
		game.player = Prefabs.BaseHero;
		GodSkillController skills = main.Add<GodSkillController> ();
		skills.skill1CD = 20;
		skills.skill2CD = 30;
		skills.isSkill1Enabled = true;
		skills.isSkill2Enabled = true;
		skills.VFXSkill1 = Prefabs.Skill1;
		skills.VFXSkill2 = Prefabs.Skill2;

		// Six slots in two columns above the enemies' path; each has a drop zone tagged MoveHere.
		GameObject slots = Go ("slogs");
		for (int i = 0; i < 6; i++) {
			// i % 2 picks the column and integer i / 2 the row: slot 0 is at (-3.4, 2.4), slot 1
			// at (-2.2, 2.4), slot 5 at (-2.2, 0.4).
			GameObject slot = Go (i.ToString (), slots, -3.4f + (i % 2) * 1.2f, 2.4f - (i / 2) * 1.0f);
			Box<BoxCollider2D> (slot, 0.8f, 0.8f);
			Anim (slot);
			PlayerSlogBuy buy = slot.Add<PlayerSlogBuy> ();
			buy.player = Prefabs.BaseHero;
			buy.VFXCreate = Prefabs.CreateChar;
			GameObject drop = Go ("move_here", slot);
			drop.tag = "MoveHere";
			// The drop zone is a 0.6 trigger centred inside the slot's 0.8 box.
			Box<BoxCollider2D> (drop, 0.6f, 0.6f, true);
		}
		Go ("Characters_dummy");
		Go ("Enemys_dummy");
		Go ("VFX_dummy");

		GameObject god = Go ("god", null, -5f, -0.5f);
		god.Add<SpriteRenderer> ();
		Box<BoxCollider2D> (god, 1.5f, 2f);
		god.Add<GodController> ();
		GodSkill2GunController gun = Go ("gun", null, -4.5f, -0.5f).Add<GodSkill2GunController> ();
		gun.bullet = Prefabs.GodBullet;
		gun.VFXFireLight = Prefabs.FireLight;
		gun.bulletCount = 3;
		GameObject next = Go ("icon_next_wave", null, 0, 3f);
		Anim (next);
		Box<BoxCollider2D> (next, 1f, 1f);
		next.Add<WaveSkipController> ();
		Go ("counter", next);
		Wiggle cloud = Go ("cloud", null, 3f, 3f).Add<Wiggle> ();
		cloud.curve = AnimationCurve.Linear (0, 0, 1, 1);
		cloud.distance = new Vector3 (0.2f, 0.1f, 0);
		cloud.speed = 2f;

		GameObject canvas = CanvasUi ("CanvasGameplay");
		Anim (canvas);
		Txt ("txt_coin", Ui ("coin_bg", canvas));
		Ui ("hp_bar", Ui ("hp_bg", canvas));
		Txt ("txt_level_name", canvas);
		Txt ("txt_wave", canvas);
		if (endless)
			Txt ("txt_endless_wave", canvas);
		// Btn returns the Button, so .gameObject parents the countdown text under it; the text
		// starts inactive.
		Txt ("txt_godskill1_cd", Btn ("btn_godskill1", canvas, skills.BtnSkill1OnPress).gameObject).gameObject.SetActive (false);
		Txt ("txt_godskill2_cd", Btn ("btn_godskill2", canvas, skills.BtnSkill2OnPress).gameObject).gameObject.SetActive (false);
		// The lambda receives the button's own object and hands MainGame its Image, which Btn
		// always adds.
		Btn ("btn_speed", canvas, b => game.BtnSkipOnpress (b.GetComponent<Image> ()));
		Ui ("sun", canvas).Add<SelfRotation> ().rotateSpd = 1f;
		game.teamList = Ui ("teamList", canvas);
		for (int i = 1; i <= 6; i++)
			Img ("icon_team_char0" + i, game.teamList);
		// These panels start inactive and have no parent.
		game.canvasSpeedUp = Ui ("canvasSpeedUp").Hidden ();
		game.blackMask = Go ("black_mask").Hidden ();

		GameObject pauseCanvas = CanvasUi ("CanvasPause");
		// Only the Canvas component is disabled; the object stays active, so its buttons stay
		// active in the hierarchy and Host.Click can still press them.
		pauseCanvas.GetComponent<Canvas> ().enabled = false;
		CanvasPause pause = pauseCanvas.Add<CanvasPause> ();
		Btn ("btn_pause", canvas, pause.PauseStart);
		Btn ("btn_resume", pauseCanvas, pause.PauseEnd);
		// The menu call gets this scene's name, captured from the parameter.
		Btn ("btn_menu", pauseCanvas, () => pause.BtnMenu (sceneName));
		Img ("light", Btn ("btn_sound_on", pauseCanvas, pause.BtnSoundOnPress).gameObject);

		game.canvasWarning = Ui ("CanvasWarning").Hidden ();
		Anim (game.canvasWarning);
		game.canvasWarning.Add<AudioSource> ();
		game.canvasGameover = Ui ("CanvasGameover").Hidden ();
		Txt ("txt_fail_reward", game.canvasGameover);
		if (endless) {
			game.canvasGameover.Add<EndlessGameover> ();
			// In the endless scene two objects are named txt_wave; Host.Find prefers active ones,
			// so while this panel is hidden the name resolves to the gameplay one.
			Txt ("txt_wave", Ui ("txt_gameover", game.canvasGameover));
		}
		Result (game);
	}

	// The result screen: its clip pays in the exp and then the coins, before an OK pressed at once unloads it.
	static void Result (MainGame game)
	{
		// The chained assignment stores the hidden result canvas both in MainGame and in the
		// local.
		GameObject canvas = game.canvasResult = CanvasUi ("CanvasResult").Hidden ();
		canvas.Add<AudioSource> ();
		// Within the two-second, non-looping clip, exp is paid at 0.3 s and coins at 0.6 s.
		Anim (canvas, Clip ("canvasResult_active", 2f, false, Ev (0.3f, "UpdateExp"), Ev (0.6f, "UpdateCoins")));
		CanvasResult result = canvas.Add<CanvasResult> ();
		GameObject bg = Ui ("result_bg", canvas);
		Txt ("txt_time", bg);
		Txt ("txt_hp_remain", bg);
		result.txtExp = Txt ("txt_exp", bg);
		result.txtCoins = Txt ("txt_coins", bg);
		result.XPBar = Ui ("XPBar", canvas);
		result.txtTopBarExp = Txt ("txt_top_exp", canvas);
		result.txtTopBarLevel = Txt ("txt_top_level", canvas);
		result.txtTopBarCoins = Txt ("txt_top_coins", canvas);
		// OK always leads to the level select scene, from any chapter or from the endless scene.
		Btn ("btn_ok", canvas, () => game.BtnResultOk ("ui01_select_level"));
		// Built with no call so that its listener can be added once ADController exists.
		Button ad = Btn ("btn_AD", canvas, null, 0, 0);
		ADController adController = ad.gameObject.Add<ADController> ();
		adController.PSCoins = Prefabs.PSCoins;
		ad.onClick.AddListener (adController.ShowAD);
	}

	// The timeline walks the team in, talks twice, and ends in the chapter's level.
	static void Story (string sceneName, int chapter)
	{
		GameObject canvas = CanvasUi ("CanvasStory");
		GameObject box = Ui ("msgbox", canvas);
		Text text = Txt ("txt_dialogue", box);
		Image bg = Img ("msg_bg", box);

		GameObject storyObject = Go ("Story");
		storyObject.Add<AudioSource> ();
		StoryController story = storyObject.Add<StoryController> ();
		story.curScene = sceneName;
		story.SFXMsgBoxActive = new AudioClip ();
		// Anim returns the Animator, so msgbox holds the message box's Animator, not its object.
		story.msgbox = Anim (box);
		story.chars = new[] { Anim (Go ("story_char_01", null, -3f, -1f)), Anim (Go ("story_char_02", null, -2f, -1f)) };
		story.enemy = new[] { Anim (Go ("story_enemy_01", null, 3f, -1f)) };
		GameObject nextButton = Btn ("btn_next", canvas, story.BtnNext).gameObject.Hidden ();
		story.btnNext = nextButton;
		// Each BtnActive event carries the next clip's name, and story_03's StoryEnd carries the
		// gameplay scene: chapter 2 ends in ui04_gameplay_02. MsgBoxActive passes 0 and 1,
		// matching the two entries of each importer array.
		Anim (storyObject,
			Clip ("story_01", 5f, false, Ev (0f, "CharAllMove"), Ev (1.5f, "CharAllIdle"), Ev (2f, "MsgBoxActive", 0), Ev (3.5f, "BtnActive", s: "story_02")),
			Clip ("story_02", 2f, false, Ev (0f, "MsgBoxActive", 1), Ev (1.5f, "BtnActive", s: "story_03")),
			Clip ("story_03", 1f, false, Ev (0f, "MsgBoxDisable"), Ev (0.5f, "StoryEnd", s: GameplayName (chapter))));

		// This object is also named MainGame, separate from the Story object.
		TextImporter importer = Go ("MainGame").Add<TextImporter> ();
		importer.dialogues = new[] { "第 " + chapter + " 章：魔物來襲，守住神殿！", "眾神啊，請賜予我們力量！" };
		importer.fontSizes = new[] { 32, 28 };
		importer.bgColors = new[] { new Color (1f, 1f, 1f, 1f), new Color (0.9f, 0.3f, 0.2f, 0f) };
		// The talking characters are the same Animators held in story.chars.
		importer.charsTalk = new[] { story.chars [0], story.chars [1] };
		importer.textMesh = text;
		importer.msgBg = bg;
	}
}
