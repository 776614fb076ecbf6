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

	static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		go.SetActive(active);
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
		c.blackCover = Sprite("BlackCover", null, 0, 0, false);
		c.helpWindow = Sprite("HelpWindow", null, 0, 0, false);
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
}
