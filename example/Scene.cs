// The game's scene, built in code as the editor's scene would hold it: the objects, tags and components
// that Harmonic finds, its inspector fields, and the animation clips that its Animators play.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// Reset calls OnDestroy on any earlier scene's live behaviours and empties it. Prefs load
	/// before Harmonic is added, because its Awake runs inside AddComponent. Objects built above
	/// exist at that Awake, but the fields set after it are in place only by Start in the first
	/// frame.
	/// </summary>
	public static Harmonic Build(string prefsFile)
	{
		PlayerLoop.Reset();
		PlayerPrefs.Load(prefsFile);

		//Canvas: 60 px of the carousel are 2 world units
		RectTransform canvas = Ui("Canvas", null);
		// Children's world positions scale by this: the carousel's local x of 450 lies at world x
		// 15.
		canvas.localScale = new Vector3(1 / 30f, 1 / 30f, 1);
		RectTransform buttons = Ui("Buttons", canvas);
		buttons.gameObject.AddComponent<AudioSource>();
		Animator[] button = new Animator[5];
		for (int i = 0; i < button.Length; i++) {
			RectTransform rect = Ui("button" + (i + 1), buttons);
			button[i] = rect.gameObject.AddComponent<Animator>();
			// With "hide" set, the button's y scale shrinks from 1 to 0 in 10 frames. With "expan"
			// set it grows back, and with neither set it keeps its last aim.
			Clip(button[i], "hide", 0, "expan", 1, 0.1f, () => rect.localScale.y, v => rect.localScale = new Vector3(1, v, 1));
		}
		RectTransform buttonADS = Ui("buttonADS", button[0].transform);
		Ui("AudioButton", canvas, "ButtonTag").gameObject.AddComponent<Image>();
		Ui("Play", canvas, "PlayTag").gameObject.AddComponent<Animator>();
		Ui("Tap", canvas, "TapTag").gameObject.AddComponent<Animator>();
		Ui("Crown", canvas, "CrownTag").gameObject.AddComponent<Animator>();

		//Score, best and gems bars
		RectTransform score = Ui("Score", canvas);
		Ui("ScoreLeft", score, "ScoreLeftTag");
		Ui("ScoreRight", score, "ScoreRightTag");
		Ui("ScoreCube", score, "ScoreCubeTag");
		GameObject scoreText = Ui("ScoreText", score, "ScoreTextTag").gameObject;
		scoreText.AddComponent<Text>();
		scoreText.AddComponent<Animator>();
		scoreText.AddComponent<AudioSource>();
		Ui("BestText", Bar("Best", canvas), "BestTextTag").gameObject.AddComponent<Text>();
		RectTransform gemsPulse = Ui("GemsPulse", Bar("Gems", canvas));
		gemsPulse.gameObject.AddComponent<Animator>();
		Ui("GemsText", gemsPulse, "GemsTextTag").gameObject.AddComponent<Text>();

		//Carousel
		RectTransform panel = Ui("Carousel", canvas);
		panel.localPosition = new Vector3(0, 150, 0);
		// There is no back parameter. While "anim" is set, the panel slides toward x 450 at 30 a
		// frame, taking 15 frames from 0, and it returns to 0 whenever "anim" is not set.
		Clip(panel.gameObject.AddComponent<Animator>(), "anim", 450, null, 0, 30, () => panel.localPosition.x, v => panel.localPosition = new Vector3(v, 150, 0));
		Ui("ScrollBar", panel, "ScrollBarTag").gameObject.AddComponent<AudioSource>();

		//Shop
		RectTransform curtainHolder = Ui("CurtainHolder", canvas);
		// This is set in world units through the canvas scale, so x 12 becomes local x 360 and z
		// stays 10, since the canvas z scale is 1.
		curtainHolder.position = new Vector3(12, 0, 10);
		GameObject curtain = Ui("Curtain", curtainHolder).gameObject;
		Image curtainImage = curtain.AddComponent<Image>();
		curtainImage.fillAmount = 0;
		Animator curtainAnim = curtain.AddComponent<Animator>();
		// The fill rises from 0 to 1 in 20 frames while "anim" is set and falls back when it
		// clears.
		Clip(curtainAnim, "anim", 1, null, 0, 0.05f, () => curtainImage.fillAmount, v => curtainImage.fillAmount = v);
		RectTransform shopBackRect = Ui("ShopBack", canvas);
		// It starts at x scale 0. Program reports "shop" only at exactly 1, which the clip's
		// landing step reaches after 10 frames.
		shopBackRect.localScale = new Vector3(0, 1, 1);
		Animator shopBack = shopBackRect.gameObject.AddComponent<Animator>();
		Clip(shopBack, "anim", 1, null, 0, 0.1f, () => shopBackRect.localScale.x, v => shopBackRect.localScale = new Vector3(v, 1, 1));

		//Camera and music
		GameObject cam = Make("Main Camera", null, "MainCamera");
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographicSize = 10;
		// Size 10 is the menu view. "game" zooms to 5 in 25 frames at 0.2 a frame, and "menu"
		// brings it back.
		Clip(cam.AddComponent<Animator>(), "game", 5, "menu", 10, 0.2f, () => camera.orthographicSize, v => camera.orthographicSize = v);
		GameObject music = Make("Music", null);
		music.AddComponent<AudioSource>();

		//Shape: sectors at 0, 90, 180, 270 degrees and the coin
		Transform shape = Make("Shape", null).transform;
		// This clip ignores parameters: while the Animator is enabled, the shape turns 0.2 degrees
		// a frame, making a full turn in 1800 frames.
		shape.gameObject.AddComponent<Animator>().clip = () => shape.localEulerAngles = new Vector3(0, 0, shape.localEulerAngles.z + 0.2f);
		GameObject[] warnSectors = new GameObject[4];
		GameObject[] sectors = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			warnSectors[i] = Make("WarnSector" + i, shape);
			warnSectors[i].transform.localEulerAngles = new Vector3(0, 0, 90 * i);
			// Warning sectors start fully transparent and sectors start at x scale 0, so all four
			// are hidden at first.
			warnSectors[i].AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
			sectors[i] = Make("Sector" + i, shape);
			sectors[i].transform.localEulerAngles = new Vector3(0, 0, 90 * i);
			sectors[i].transform.localScale = new Vector3(0, 1, 1);
		}
		Transform coin = Make("Coin", shape, "CoinTag").transform;
		coin.localPosition = new Vector3(0, 20, 0);
		// At scale 0 the coin's collider radius, which is 0.3 times its world scale, is 0. "Anim"
		// grows the coin to full size in 10 frames.
		coin.localScale = Vector3.zero;
		coin.gameObject.AddComponent<Collider2D>().radius = 0.3f;
		coin.gameObject.AddComponent<AudioSource>();
		Clip(coin.gameObject.AddComponent<Animator>(), "Anim", 1, null, 0, 0.1f, () => coin.localScale.x, v => coin.localScale = new Vector3(v, v, 1));

		//Hero, with the script
		Transform heroPerant = Make("HeroPerant", null, "HeroPerantTag").transform;
		GameObject hero = Make("Hero", heroPerant, "HeroTag");
		hero.transform.localPosition = new Vector3(0, -1.6765f, 0);
		hero.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/HeroSkins/HeroSkins_0");
		hero.AddComponent<TrailRenderer>();
		hero.AddComponent<Collider2D>().radius = 0.3f;
		hero.AddComponent<AudioSource>();
		GameObject bbPerant = Make("bbPerant", heroPerant);
		bbPerant.transform.localPosition = hero.transform.localPosition;
		GameObject bbHead = Make("bbHead", bbPerant.transform);
		bbHead.AddComponent<SpriteRenderer>();

		Harmonic harmonic = hero.AddComponent<Harmonic>();
		// Each public Sprite or AudioClip field gets a new empty asset named after the field, so
		// none of them is null.
		foreach (FieldInfo field in typeof(Harmonic).GetFields()) {
			if (field.FieldType == typeof(Sprite) || field.FieldType == typeof(AudioClip)) {
				UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
				asset.name = field.Name;
				field.SetValue(harmonic, asset);
			}
		}
		harmonic.componentAnalitycs = Make("Analytics", null).AddComponent<GoogleAnalyticsV3>();
		harmonic.buttonADS = buttonADS.gameObject;
		harmonic.bbPerant = bbPerant.transform;
		harmonic.bbHead = bbHead.transform;
		harmonic.button1 = button[0];
		harmonic.button2 = button[1];
		harmonic.button3 = button[2];
		harmonic.button4 = button[3];
		harmonic.button5 = button[4];
		harmonic.MusicRem = music.transform;
		harmonic.shape = shape;
		harmonic.coin = coin;
		harmonic.warnSectors = warnSectors;
		harmonic.sectors = sectors;
		harmonic.curtainAnim = curtainAnim;
		harmonic.shopBack = shopBack;
		return harmonic;
	}

	static GameObject Make(string name, Transform parent, string tag = "Untagged")
	{
		GameObject obj = new GameObject(name) { tag = tag };
		obj.transform.parent = parent;
		return obj;
	}

	/// <summary>
	/// The returned RectTransform becomes the object's own transform, keeping the parent, children
	/// and local values that Make gave it.
	/// </summary>
	static RectTransform Ui(string name, Transform parent, string tag = "Untagged") => Make(name, parent, tag).AddComponent<RectTransform>();

	// an Animator object (scale 1) > holder > Left, Right and Cube; returns the holder
	static RectTransform Bar(string name, Transform canvas)
	{
		// The bar scales in x: "comp" shrinks it to 0 and "expan" restores it to 1, taking 10
		// frames each way.
		RectTransform bar = Ui(name + "Bar", canvas);
		Clip(bar.gameObject.AddComponent<Animator>(), "comp", 0, "expan", 1, 0.1f, () => bar.localScale.x, v => bar.localScale = new Vector3(v, 1, 1));
		RectTransform holder = Ui(name + "Holder", bar);
		Ui(name + "Left", holder, name + "LeftTag");
		Ui(name + "Right", holder, name + "RightTag");
		Ui(name + "Cube", holder, name + "CubeTag").sizeDelta = new Vector2(20, 60);
		return holder;
	}

	// a clip moves its value a step a frame toward toValue while "to" is set, toward backValue while "back"
	// is set (or, with no "back", while "to" is not), and lands on it; the last target holds meanwhile
	static void Clip(Animator animator, string to, float toValue, string back, float backValue, float step, Func<float> get, Action<float> set)
	{
		// The target starts at the current value, so the clip holds still until a parameter is
		// set.
		float target = get();
		animator.clip = () => {
			if (animator.GetBool(to)) {
				target = toValue;
			} else if (back == null || animator.GetBool(back)) {
				target = backValue;
			}
			// The value moves one step a frame and lands exactly on the target once it is within a
			// step. For example, value 0, target 1 and step 0.3 give 0.3, 0.6, 0.9 and then 1, so
			// equality tests on the result hold.
			float value = get();
			set(Math.Abs(target - value) <= step ? target : value + Math.Sign(target - value) * step);
		};
	}
}
