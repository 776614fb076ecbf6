// Stand-in for the engine's scene files: builds each level's objects in code, named as the scripts expect.
// Positions are world units (a unit is a pixel: screen = world + (320, 568)); placeholder sprites and textures carry the field's name.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>() {
		{ "Init", Init },
		{ "Opening", Opening },
		{ "Title", Title },
		{ "Manga", Manga },
		{ "Room", Room },
		{ "Battle", Battle },
		{ "StageClear", StageClear },
		{ "Ending", Ending },
	};

	private const int MENU = 8, ENEMY = 9, NEKO = 10, DEFAULT_AD = 11;

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		return go;
	}

	static GameObject Mesh(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static GameObject Button(string name, GameObject parent, float x, float y, float w, float h, int layer = MENU)
	{
		GameObject go = Sprite(name, parent, x, y);
		go.layer = layer;
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	static GameObject Animated(GameObject go)
	{
		go.AddComponent<Animator>();
		return go;
	}

	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	// a GUIText object for each named field of the controller ("touchInfo" → field touchInfoGUIText, object TouchInfo)
	static void Texts(object controller, params string[] fields)
	{
		foreach (string field in fields) {
			GameObject go = Obj(char.ToUpper(field[0]) + field.Substring(1));
			controller.GetType().GetField(field + "GUIText").SetValue(controller, go.AddComponent<GUIText>());
		}
	}

	static GameObject MainCamera()
	{
		GameObject go = Obj("Main Camera");
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<Camera>().orthographic = true;
		go.AddComponent<CameraController>();
		return go;
	}

	static void Init()
	{
		MainCamera();
		Obj("Init").AddComponent<Init>();
		Obj("MainManager").AddComponent<MainManager>();
		Obj("SoundManager").AddComponent<SoundManager>();
		Obj("StageData").AddComponent<StageData>();
		GameObject ad = Obj("AD");
		ad.AddComponent<JSONGet>();
		ad.AddComponent<ADController>();
	}

	static void Opening()
	{
		MainCamera();
		OpeningController c = Obj("OpeningController").AddComponent<OpeningController>();
		c.blackCover = Sprite("BlackCover");
		c.story3DText = Mesh("Story3DText", null, 92, -700);
		Mesh("Earth", null, 0, -400).AddComponent<EarthRotation>();
	}

	static void Title()
	{
		GameObject camera = MainCamera();
		TitleController c = Obj("TitleController").AddComponent<TitleController>();
		c.uiCamera = camera;
		c.blackCover = Inactive(Sprite("BlackCover"));
		c.helpWindow = Inactive(Sprite("HelpWindow"));
		c.helpWindow.AddComponent<HelpController>();
		c.titleSprite = Sprite("TitleSprite");
		c.header = Sprite("Header");
		c.footer = Sprite("Footer");
		c.startButton = Button("StartButton", null, 0, 0, 300, 100);
		c.volumeButton = Animated(Button("VolumeButton", c.footer, -240, 0, 120, 80));
		c.twitterButton = Button("TwitterButton", c.footer, -80, 0, 120, 80);
		c.facebookButton = Button("FacebookButton", c.footer, 80, 0, 120, 80);
		c.lineButton = Button("LineButton", c.footer, 240, 0, 120, 80);
		Texts(c, "touchInfo", "dragInfo", "touchNowInfo", "touchStartObjectInfo", "touchEndObjectInfo");
	}

	static void Manga()
	{
		MainCamera();
		MangaController c = Obj("MangaController").AddComponent<MangaController>();
		c.baseSprite = Inactive(Sprite("BaseSprite"));
		c.koma1Sprite = Inactive(Sprite("Koma1Sprite"));
		c.koma2Sprite = Inactive(Sprite("Koma2Sprite"));
		c.koma3Sprite = Inactive(Sprite("Koma3Sprite"));
	}

	// the parts that Room and Battle share: cover, background, header, gauges, fever heart, decorations, medal
	static void Room(dynamic c)
	{
		c.blackCover = Inactive(Sprite("BlackCover"));
		c.bg = Sprite("Bg");
		c.header = Sprite("Header");
		c.footer = Sprite("Footer");
		c.natsukiGaugeBG = Sprite("NatsukiGaugeBG", null, 0, 400);
		c.natsukiGaugeBar = Mesh("NatsukiGaugeBar", null, 0, 400);
		c.feverHeart = Inactive(Sprite("FeverHeart"));
		c.feverHeart.AddComponent<FeverHeartAnimation>();
	}

	static void Stage(dynamic c)
	{
		c.decoration1 = Sprite("Decoration1");
		c.decoration2 = Sprite("Decoration2");
		c.decoration3 = Sprite("Decoration3");
		c.decoration4 = Sprite("Decoration4");
		c.decoration5 = Sprite("Decoration5");
		c.decoration6 = Sprite("Decoration6");
		c.medallion = Animated(Sprite("Medallion", null, 250, 300));
		c.medallion1 = Animated(Sprite("Medallion1", null, 270, 300));
		c.medallion10 = Animated(Sprite("Medallion10", null, 250, 300));
		c.medallion100 = Animated(Sprite("Medallion100", null, 230, 300));
	}

	// HelpWindow and TutorialWindow come after the controller, so that its Update sees them still open
	static void Windows(dynamic c)
	{
		c.helpWindow = Inactive(Sprite("HelpWindow"));
		c.helpWindow.AddComponent<HelpController>();
		c.tutorialWindow = Inactive(Sprite("TutorialWindow"));
		c.tutorialWindow.AddComponent<TutorialController>();
	}

	static void Room()
	{
		MainCamera();
		RoomController c = Obj("RoomController").AddComponent<RoomController>();
		Room(c);
		c.titleButton = Button("TitleButton", c.footer, -256, 0, 120, 80);
		c.battleButton = Button("BattleButton", c.footer, -128, 0, 120, 80);
		c.breedButton = Button("BreedButton", c.footer, 0, 0, 120, 80);
		c.helpButton = Button("HelpButton", c.footer, 128, 0, 120, 80);
		c.volumeButton = Animated(Button("VolumeButton", c.footer, 256, 0, 120, 80));
		c.nekoSprite = Obj("NekoSprite");
		c.nekoMotion = Animated(Button("NekoMotion", c.nekoSprite, 0, 0, 160, 160, NEKO));
		c.nekoMotion.AddComponent<NekoAnimationComplete>();
		foreach (string state in new[] { "Eat", "Grooming", "Mew", "Bath", "Piano", "Thief", "Bipedal", "CSE" }) {
			c.nekoMotion.GetComponent<Animator>().AddTimedState(state, 2, "transitionComplete");
		}
		c.aijyouHeartSprite = Inactive(Sprite("AijyouHeartSprite"));
		Stage(c);
		Texts(c, "touchCountInfo", "touchInfo", "dragInfo", "touchNowInfo", "touchStartObjectInfo", "touchEndObjectInfo", "nekoPositionInfo");
		Windows(c);
	}

	static GameObject Enemy(string name)
	{
		GameObject go = Obj(name);
		go.layer = ENEMY;
		go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
		Sprite("Head", go, 0, 25).AddComponent<EnemyHeadAnimation>();
		Sprite("Body", go, 0, -25);
		return Inactive(go);
	}

	static void Battle()
	{
		MainCamera();
		BattleController c = Obj("BattleController").AddComponent<BattleController>();
		Room(c);
		c.roomButton = Button("RoomButton", c.footer, -200, 0, 120, 80);
		c.helpButton = Button("HelpButton", c.footer, 0, 0, 120, 80);
		c.volumeButton = Animated(Button("VolumeButton", c.footer, 200, 0, 120, 80));
		c.nekoSprite = Animated(Sprite("NekoSprite"));
		Stage(c);
		Texts(c, "touchCountInfo", "touchInfo", "dragInfo", "touchNowInfo", "touchStartObjectInfo", "touchEndObjectInfo", "comboCounterInfo");
		c.stageClearMessage = Inactive(Obj("StageClearMessage"));
		StageClearMessage m = c.stageClearMessage.AddComponent<StageClearMessage>();
		m.blueBackSprite = Sprite("BlueBack", c.stageClearMessage, 1000, 0);
		m.clearSprite = Sprite("Clear", c.stageClearMessage, 1000, -60);
		m.stageSprite = Sprite("Stage", c.stageClearMessage, -1000, 60);
		m.starSprite = Sprite("Star", c.stageClearMessage, -1000, 120);
		GameObject ad = Button("DefaultAd", null, 0, 0, 640, 100, DEFAULT_AD);
		ad.AddComponent<DefaultAd>().bg = Sprite("Bg", ad);
		c.EnemyType1 = Enemy("EnemyType1");
		c.EnemyType1.AddComponent<EnemyMove1>();
		c.EnemyType2 = Enemy("EnemyType2");
		c.EnemyType2.AddComponent<EnemyMove2>();
		c.EnemyType3 = Enemy("EnemyType3");
		c.EnemyType3.AddComponent<EnemyMove3>();
		c.Effect = Inactive(Obj("Effect"));
		c.Effect.AddComponent<Effect>();
		c.Effect.AddComponent<ParticleSystem>();
		c.Effect.AddComponent<Renderer>();
		c.PunchSprite = Inactive(Sprite("PunchSprite"));
		c.PunchSprite.AddComponent<Punch>();
		c.PunchEffectSprite = Inactive(Sprite("PunchEffectSprite"));
		c.PunchEffectSprite.AddComponent<PunchEffect>();
		c.KOSprite = Inactive(Sprite("KOSprite"));
		c.KOSprite.AddComponent<KO>();
		Windows(c);
	}

	static void StageClear()
	{
		GameObject camera = MainCamera();
		StageClearController c = Obj("StageClearController").AddComponent<StageClearController>();
		c.uiCamera = camera;
		c.report1 = new Texture2D("report1");
		c.report2 = new Texture2D("report2");
		c.report3 = new Texture2D("report3");
		c.report4 = new Texture2D("report4");
		c.report5 = new Texture2D("report5");
		c.report6 = new Texture2D("report6");
		c.report7 = new Texture2D("report7");
		for (int i = 1; i <= 16; i++) {
			typeof(StageClearController).GetField("spbaloon" + i).SetValue(c, new Sprite("spbaloon" + i));
		}
		c.report = Obj("Report", null, 0, -1200);
		c.paperPlane = Mesh("PaperPlane", c.report);
		c.motionDialog = Inactive(Sprite("MotionDialog"));
		c.nekoSprite = Animated(Sprite("NekoSprite", c.motionDialog));
		c.footer1 = Inactive(Sprite("Footer1"));
		c.footer1Neko = Sprite("Footer1Neko", c.footer1, -144, 0);
		c.footer1Fukidashi = Sprite("Footer1Fukidashi", c.footer1, 0, 80);
		c.reportNextButton = Button("ReportNextButton", c.footer1, 200, 0, 200, 80);
		c.footer2 = Inactive(Sprite("Footer2"));
		c.twitterButton = Button("TwitterButton", c.footer2, -200, 0, 120, 80);
		c.facebookButton = Button("FacebookButton", c.footer2, 0, 0, 120, 80);
		c.lineButton = Button("LineButton", c.footer2, 200, 0, 120, 80);
		c.motionNextButton = Inactive(Button("MotionNextButton", null, 0, 0, 300, 100));
		Texts(c, "touchInfo", "dragInfo", "touchNowInfo", "touchStartObjectInfo", "touchEndObjectInfo");
	}

	static void Ending()
	{
		MainCamera();
		EndingController c = Obj("EndingController").AddComponent<EndingController>();
		c.staffroll = Obj("Staffroll", null, 0, -2000);
		c.staffrollText = Mesh("StaffrollText", c.staffroll);
		c.enemyEscape = Sprite("EnemyEscape");
		Mesh("SmokeEffect", c.enemyEscape);
		c.enemyEscape.AddComponent<EnemyEscape>();
		c.motherShip = Sprite("MotherShip");
		c.motherShip.AddComponent<MotherShip>();
	}
}
