/*
 * Runs a one-touch orbit arcade game together with its menu, skin scroller, gem currency, ads,
 * in-app billing, leaderboard and analytics, all from one Unity component. Update handles taps,
 * drags and keys, runs the menu scroller or the death fall, and advances AnimController while a
 * menu, game or shop transition is active. FixedUpdate moves the hero around the shape, counts
 * score and grows or fades the hazard sectors through UpdateSectors and ReActivator. The
 * orthographic camera size acts as shared state: 10 is the menu and 5 is the game, and many inputs
 * check for those exact values. Gems, best score, owned skins, selected skin, audio mode and the
 * ad-removal marker persist in PlayerPrefs, and Start must run StartGeneric before the scroller
 * and skin code because StartGeneric fills the lists they index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OnePF;
using GooglePlayGames;
using System;
using UnityEngine.SocialPlatforms;
using GoogleMobileAds.Api;
using Random = UnityEngine.Random;

/// <summary>
/// Handles input, game rules, UI animation, monetisation and persistence in one MonoBehaviour; most
/// fields are shared between Update, FixedUpdate and the button handlers, so changing one usually
/// affects several of them.
/// </summary>
public class Harmonic: MonoBehaviour
{

	//Analitics
	public GoogleAnalyticsV3 componentAnalitycs;
	//Ads
	public GameObject buttonADS;
	/// <summary>
	/// Bottom banner, created in RequestBanner; Start destroys it when the ad-removal marker is
	/// stored, and a successful purchase destroys it too.
	/// </summary>
	private BannerView bannerView;
	/// <summary>
	/// Recreated by RequestInterstitial before each game; AnimController may show it when play
	/// returns to the menu.
	/// </summary>
	private InterstitialAd interstitial;
	/// <summary>
	/// Shared rewarded-video instance, taken in Start; its reward is granted through
	/// videoRewardPending rather than inside the callback.
	/// </summary>
	private RewardBasedVideoAd rewardBasedVideo;
	/// <summary>
	/// Set by the reward callback and cleared by Update, which then adds the gems and saves them,
	/// so the currency only changes inside the frame loop.
	/// </summary>
	private volatile bool videoRewardPending;
	//Leader Board
	public string leaderboard = "YOUR_LEADERBOARD_ID";
	//BillingID
	public string googlekey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	//Currency
	public static string SKU1 = "coint_500";
	/// <summary>
	/// Product ids for the four gem packs; Start maps each one to the Google store and
	/// OnPurchaseSucceded matches on them to pick the amount.
	/// </summary>
	public static string SKU2 = "coint_1500";
	public static string SKU3 = "coint_4000";
	public static string SKU4 = "coint_9000";

	private static string outputMessage = string.Empty;

	public Sprite bb8;
	public Transform bbPerant;
	public Transform bbHead;
	//Audio
	public AudioClip music;
	public AudioClip tap;
	public AudioClip tik;
	public AudioClip coinAudio;
	public AudioClip payAudio;
	public AudioClip payOffAudio;
	public AudioClip scoreAudio;
	public AudioClip bestAudio;
	public AudioClip dieAudio;
	public AudioClip playAudio;
	public bool inShop;
	public bool outShop;
	public int audioMode;
	public Animator tapAnim;
	public List<Sprite> heroSkins;
	public Material backMat;
	public Material buttonMat;
	public Material shapeMat;
	public Material textMat;
	public Material textDarkMat;
	/// <summary>
	/// Filled in StartGeneric with exactly seven slots; the wrap logic in ScrollBarElementScale
	/// uses Count (7) as its world-space bound.
	/// </summary>
	public List<RectTransform> scrollElement;
	/// <summary>
	/// Cumulative price for each skin, indexed by the number parsed from a sprite name, not by
	/// position in heroSkins.
	/// </summary>
	public List<int> priceSkin;
	public Transform scrollBar;
	public Transform MusicRem;
	/// <summary>
	/// Scroller velocity in world units per frame; drags and arrow keys set it, and ScrollBar slows
	/// it to zero.
	/// </summary>
	private float scrollSpeed;
	/// <summary>
	/// Screen pixels per world unit, used to turn touch positions and drag deltas into world units.
	/// </summary>
	private float scaleScreen;
	/// <summary>
	/// Touch x from the previous frame, or 0 when there is none; a drag sets velocity only when
	/// this is non-zero.
	/// </summary>
	private float touchX;
	/// <summary>
	/// One character per skin, '1' if owned and '0' if not, indexed by the number in the sprite
	/// name; saved as "skinPay".
	/// </summary>
	private string skinPay;
	/// <summary>
	/// Scroller x when a side button was pressed; ScrollBarTargeting moves toward targetBar +
	/// targetScale.
	/// </summary>
	private float targetBar;
	/// <summary>
	/// Orbit speed in degrees per fixed step, kept between -3.6 and 3.6; it also sets the tilt of
	/// bbPerant and the spin of the hero.
	/// </summary>
	private float speed;
	/// <summary>
	/// Offset in world units (±2 or ±4) added to targetBar; two units is one scroller slot.
	/// </summary>
	private int targetScale;
	/// <summary>
	/// +1 or -1; each fixed step adds 0.45 * move to speed, and every tap flips the sign.
	/// </summary>
	private int move;
	/// <summary>
	/// True while a side button is sliding the scroller to its target; this stops free scrolling
	/// and snapping.
	/// </summary>
	private bool scrollBarTargeting;
	/// <summary>
	/// Along with toMenuAnim, inShop and outShop, marks a running transition; Update calls
	/// AnimController while any of these four is true.
	/// </summary>
	public bool toGameAnim;
	public bool toMenuAnim;
	public bool play;
	public GameObject cam;
	public Animator button1;
	public Animator button2;
	public Animator button3;
	public Animator button4;
	public Animator button5;
	public Animator playAnim;
	public Transform heroPerant;
	public Transform hero;
	public RectTransform scoreLeft;
	public RectTransform scoreRight;
	public RectTransform scoreCube;
	public Text scoreText;
	public Animator bestAnim;
	public Animator gemsAnim;
	/// <summary>
	/// Seconds since death, driving the fall formula in Update; FixedUpdate sets it back to 0 on
	/// reset.
	/// </summary>
	public float time;
	/// <summary>
	/// Used in the fall height -1.6765 - g * time² / 2; Start sets it to 20.
	/// </summary>
	public float g;
	public RectTransform bestLeft;
	public RectTransform bestRight;
	public RectTransform bestCube;
	public Text bestText;
	public int best;
	public int score;
	public RectTransform gemsLeft;
	public RectTransform gemsRight;
	public RectTransform gemsCube;
	public Text gemsText;
	public int gems;
	/// <summary>
	/// minAngel and maxAngel hold the most negative and most positive angle reached since the last
	/// point, and ScoreCounter compares their spread with 360.
	/// </summary>
	public float minAngel;
	public float maxAngel;
	/// <summary>
	/// Running sum of speed since the last point; ScoreCounter adds to it each fixed step.
	/// </summary>
	public float angel;
	public Image buttonAudio;
	public Sprite audioOn;
	public Sprite audioOff;
	public Sprite audioSubOn;
	public List<Color> backColors;
	public List<Color> shapeColors;
	public List<Color> buttonColors;
	public Animator crown;
	/// <summary>
	/// Parallel to sectors, with the same index meaning the same slot; a warning's alpha fades in
	/// before its sector grows.
	/// </summary>
	public GameObject[] warnSectors;
	/// <summary>
	/// Hazard sectors whose x scale grows from 0 to 1; HeroInSector tests indices 0 to 3 only.
	/// </summary>
	public GameObject[] sectors;
	/// <summary>
	/// Multiplies the sector fade rate; during play UpdateSectors raises it by 0.05 per second up
	/// to 5, and each reset sets it back to 1.
	/// </summary>
	public float k;
	/// <summary>
	/// Per-step change of warning alpha and sector scale, set to 0.005 * k in UpdateSectors.
	/// </summary>
	public float speedGame;
	/// <summary>
	/// True while a coin is placed and can be collected; ReActivator places a new coin only when
	/// this is false.
	/// </summary>
	public bool coinActiv;
	public int coinNumber;
	public Transform coin;
	public Transform shape;
	/// <summary>
	/// True from the moment the hero hits a sector until the menu transition brings the gem and
	/// best bars back.
	/// </summary>
	public bool dieMode;
	public Animator curtainAnim;
	public Animator shopBack;
	/// <summary>
	/// Smoothed frame time; each frame moves it 10% toward Time.deltaTime.
	/// </summary>
	private float deltaTime;

	/// <summary>
	/// Ends the analytics session that Start opened.
	/// </summary>
	void OnApplicationQuit()
	{ //Analitics
		componentAnalitycs.StopSession();
	}

    #region ADS
    /// <summary>
    /// Creates the bottom smart banner, hooks up its logging callbacks and starts loading; Start
    /// decides afterwards whether to show or destroy it.
    /// </summary>
    void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
        bannerView.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Destroys any previous interstitial so only one instance exists, then builds and loads a new
    /// one; OnClickPlay calls this at the start of each game unless ads were removed.
    /// </summary>
    void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(createAdRequest());
    }
    /// <summary>
    /// Builds the request shared by the banner, interstitial and rewarded video, with test devices
    /// and targeting extras.
    /// </summary>
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }
    /// <summary>
    /// Loads into the shared rewarded-video instance; Start and OnClickPlay call this, the latter
    /// only when no video is loaded.
    /// </summary>
    void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
        rewardBasedVideo.LoadAd(createAdRequest(), adUnitId);
    }

    //SHOW TYPE
    void ShowInterstitial()
    {
        // If the ad has not loaded yet, nothing is shown and the chance is lost until the next
        // return to the menu.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }

    /// <summary>
    /// BottonADSClick checks IsLoaded before calling this, so the else branch is only a fallback.
    /// </summary>
    void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {

            print("Reward based video ad is not ready yet.");
        }
    }



    #region Banner callback handlers

    /// <summary>
    /// The banner, interstitial and most rewarded-video callbacks below only print; the Rewarded
    /// handler is the only one that changes game state.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion


    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion


    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received.");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
    }

    /// <summary>
    /// Logs the reported type and amount, but the gems granted are a fixed 15, added in Update.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        // Only raises the flag; Update adds the gems and saves them on its next frame.
        videoRewardPending = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion

    #endregion

    #region OnePF
    /// <summary>
    /// Subscribes to the billing events here, before Start calls OpenIAB.init, so the supported and
    /// inventory events raised during init reach these handlers.
    /// </summary>
    private void Awake()
	{
		
		// Subscribe for billing events. Better to subscribe in awake so no events are missed (like queryInventorySucceededEvent)
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
		
	}

	/// <summary>
	/// Removes the billing handlers so a destroyed component is not called by the static event
	/// manager.
	/// </summary>
	private void OnDestroy()
	{
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
	}

	/// <summary>
	/// Runs after init succeeds; asks the store for the four gem packs so purchases can be made.
	/// </summary>
	private void OnBillingSupported()
	{
		Debug.Log("Billing is supported"); 
		// Query inventory
		OpenIAB.queryInventory(new string[]{SKU1, SKU2, SKU3, SKU4});
	}
	
	private void OnBillingNotSupported(string error)
	{
		Debug.Log("Billing not supported: " + error); 
	}
	
	private void OnQueryInventoryFailed(string error)
	{
		Debug.Log("Query inventory failed: " + error); 
	}
	
	private void OnPurchaseFailed(int errorCode, string error)
	{
		Debug.Log("Purchase failed: " + error); 
	}
	
	private void OnConsumePurchaseSucceeded(Purchase purchase)
	{
		Debug.Log("Consume purchase succeded: " + purchase);
	}
	
	private void OnConsumePurchaseFailed(string error)
	{
		Debug.Log("Consume purchase failed: " + error);
	}
	
	private void OnTransactionRestored(string sku)
	{
		Debug.Log("Transaction restored: " + sku);
	}
	
	private void OnRestoreSucceeded()
	{
		Debug.Log("Transactions restored successfully");
	}
	
	private void OnRestoreFailed(string error)
	{
		Debug.Log("Transaction restore failed: " + error);
	}

    #endregion

    /// <summary>
    /// Sets up services in this order: Play Games and billing, frame rate, rewarded-video events,
    /// game state, saved values, scene lookup, then ads, login and analytics.
    /// </summary>
    void Start ()
	{

		// The rewarded-ad button stays hidden until AnimController finishes a return to the menu
		// with a video loaded.
		buttonADS.active = false;
        #region OnePF
        // Makes Play Games the Social backend, which LogIn, leaderboard reporting and the
        // leaderboard UI all rely on.
        GooglePlayGames.PlayGamesPlatform.Activate();
		// Maps each SKU to the same product id on the Google store before init.
		OpenIAB.mapSku(SKU1, OpenIAB_Android.STORE_GOOGLE, "coint_500");
		OpenIAB.mapSku(SKU2, OpenIAB_Android.STORE_GOOGLE, "coint_1500");
		OpenIAB.mapSku(SKU3, OpenIAB_Android.STORE_GOOGLE, "coint_4000");
		OpenIAB.mapSku(SKU4, OpenIAB_Android.STORE_GOOGLE, "coint_9000");

		// Starts billing with the public key; the result comes back through the events subscribed
		// in Awake.
		OpenIAB.init(new Options {storeKeys = {{OpenIAB_Android.STORE_GOOGLE, googlekey}}});
        #endregion
        // Most per-frame lerps and steps assume a fixed frame rate, so a different target changes
        // how fast they move.
        Application.targetFrameRate = 60;
        //Ads
        #region OnGoogleMobileAds

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Subscribes once here; the instance is shared, so subscribing again would run each
        // handler twice.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        #endregion

        // Starting state: no shop transition, base sector speed, k at 1, alive, and g at 20 for
        // the fall formula.
        outShop = false;
		inShop = false;
		speedGame = 0.025f;
		k = 1f;
		dieMode = false;
		g = 20f;
		
		// The shape animator stays off until the first tap starts play.
		shape.GetComponent<Animator> ().enabled = false;

		// Seeds one random warning at alpha 0.005; any non-zero alpha makes UpdateSectors keep
		// fading it in, so the first hazard appears once play starts.
		int firstWarn = Random.Range(0, warnSectors.Length);
		warnSectors [firstWarn].GetComponent<SpriteRenderer> ().color = new Color(warnSectors [firstWarn].GetComponent<SpriteRenderer> ().color.r, warnSectors [firstWarn].GetComponent<SpriteRenderer> ().color.g, warnSectors [firstWarn].GetComponent<SpriteRenderer> ().color.b, 0.005f);

		// Starts at full negative speed so the hero orbits in the menu before any input.
		speed = -3.6f;

		//audio
		audioMode = PlayerPrefs.GetInt("audioKey");
		// move -1 matches speed -3.6, so speed stays at its clamp until the first tap flips the
		// direction.
		move = -1;

		// gems and best must be read before StartGeneric, which writes them into the bar texts and
		// sizes the bars from their digit counts.
		gems = PlayerPrefs.GetInt("gemsKey");
		best = PlayerPrefs.GetInt("bestKey");

		// StartGeneric fills heroSkins, scrollElement, priceSkin and skinPay, which the next two
		// calls index.
		StartGeneric();
		ScrollBarElementScale();
		UpdateSkin ();
		// Tilts bbPerant by -speed * 7.5 degrees, so -3.6 gives 27 degrees, the same formula
		// FixedUpdate uses.
		bbPerant.localEulerAngles = new Vector3(0, 0, -speed * 7.5f);

        //Banner
        RequestBanner();
        //GoogleGPS
        LogIn();
        // Login finishes asynchronously, and the report only goes through if the user is already
        // authenticated at this point.
        OnAddScoreToLeaderBorad(best);

        // The stored marker means gems were bought; such players keep no banner and get no
        // interstitials.
        if (PlayerPrefs.GetInt("adsKey") == 321123)
        {
            bannerView.Destroy();
        }
        else
        {
            bannerView.Show();
            RequestInterstitial();
        }
        
        // The rewarded video is requested whatever the ad-removal state is.
        RequestRewardBasedVideo();
        //GA
        componentAnalitycs.StartSession();
        componentAnalitycs.LogScreen("Menu");
    }

    /// <summary>
    /// Handles a completed gem-pack purchase: adds the pack's gems, saves progress and the centre
    /// skin as selected, plays the coin feedback, stores the ad-removal marker, removes the banner
    /// and consumes the purchase so it can be bought again.
    /// </summary>
    void OnPurchaseSucceded(Purchase purchase)
    {
        if (purchase.Sku == SKU1)
        {
            gems += 500;
            PlayerPrefs.SetInt("gemsKey", gems);
            // Saves the owned-skin string and the skin in scroller slot 3 as selected along with
            // the gems.
            PlayerPrefs.SetString("skinPay", skinPay);
            PlayerPrefs.SetInt("skinChange", System.Convert.ToInt16(heroSkins[3].name.Remove(0, 10)));
            gemsText.transform.parent.GetComponent<Animator>().SetTrigger("comp");
            coin.GetComponent<AudioSource>().PlayOneShot(coinAudio);
            // Any pack purchase sets the ad-removal marker, which Start, OnClickPlay and
            // AnimController check before using banners or interstitials.
            PlayerPrefs.SetInt("adsKey", 321123);
            bannerView.Destroy();
            OpenIAB.consumeProduct(purchase);
        }
        else if (purchase.Sku == SKU2)
        {
            gems += 1500;
            PlayerPrefs.SetInt("gemsKey", gems);
            PlayerPrefs.SetString("skinPay", skinPay);
            PlayerPrefs.SetInt("skinChange", System.Convert.ToInt16(heroSkins[3].name.Remove(0, 10)));
            gemsText.transform.parent.GetComponent<Animator>().SetTrigger("comp");
            coin.GetComponent<AudioSource>().PlayOneShot(coinAudio);
            PlayerPrefs.SetInt("adsKey", 321123);
            bannerView.Destroy();
            OpenIAB.consumeProduct(purchase);
        }
        else if (purchase.Sku == SKU3)
        {
            gems += 4000;
            PlayerPrefs.SetInt("gemsKey", gems);
            PlayerPrefs.SetString("skinPay", skinPay);
            PlayerPrefs.SetInt("skinChange", System.Convert.ToInt16(heroSkins[3].name.Remove(0, 10)));
            gemsText.transform.parent.GetComponent<Animator>().SetTrigger("comp");
            coin.GetComponent<AudioSource>().PlayOneShot(coinAudio);
            PlayerPrefs.SetInt("adsKey", 321123);
            bannerView.Destroy();
            OpenIAB.consumeProduct(purchase);
        }
        else if (purchase.Sku == SKU4)
        {
            gems += 9000;
            PlayerPrefs.SetInt("gemsKey", gems);
            PlayerPrefs.SetString("skinPay", skinPay);
            PlayerPrefs.SetInt("skinChange", System.Convert.ToInt16(heroSkins[3].name.Remove(0, 10)));
            gemsText.transform.parent.GetComponent<Animator>().SetTrigger("comp");
            coin.GetComponent<AudioSource>().PlayOneShot(coinAudio);
            PlayerPrefs.SetInt("adsKey", 321123);
            bannerView.Destroy();
            OpenIAB.consumeProduct(purchase);
        }
        OpenIAB.consumeProduct(purchase);
    }
    #region Leader Borad
    /// <summary>
    /// Starts asynchronous sign-in with the Social backend chosen in Start; the callback only logs
    /// the result.
    /// </summary>
    public void LogIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success) { 
                Debug.Log("Login Sucess");
                
            }
            else { 
                Debug.Log("Login failed");
            }
        });
    }

    /// <summary>
    /// Opens the Play Games leaderboard UI for the configured leaderboard id; the cast assumes
    /// PlayGamesPlatform is active.
    /// </summary>
    public void OnShowLeaderBoard()
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
    }

    /// <summary>
    /// Submits a score to the configured leaderboard, and does nothing when the local user is not
    /// signed in.
    /// </summary>
    public void OnAddScoreToLeaderBorad(int record)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(record, leaderboard, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Update Score Success");
                }
                else
                {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }

    /// <summary>
    /// Signs out through the Play Games platform; the cast needs that platform to be active.
    /// </summary>
    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    #endregion

    /// <summary>
    /// Finds tagged scene objects, loads materials and skins, builds the cumulative price table and
    /// the owned-skin string, rotates the skin list so the saved skin is centred, creates the seven
    /// scroller slots, sets up the colour palettes and applies the saved audio mode.
    /// </summary>
    void StartGeneric(){
		//Anim
		crown = GameObject.FindGameObjectWithTag ("CrownTag").GetComponent<Animator> ();
		buttonAudio = GameObject.FindGameObjectWithTag ("ButtonTag").GetComponent<Image> ();
		tapAnim = GameObject.FindGameObjectWithTag ("TapTag").GetComponent<Animator> ();
		playAnim = GameObject.FindGameObjectWithTag ("PlayTag").GetComponent<Animator> ();
		//ScoreAnim
		scoreLeft = GameObject.FindGameObjectWithTag ("ScoreLeftTag").GetComponent<RectTransform> ();
		scoreRight = GameObject.FindGameObjectWithTag ("ScoreRightTag").GetComponent<RectTransform> ();
		scoreCube = GameObject.FindGameObjectWithTag ("ScoreCubeTag").GetComponent<RectTransform> ();
		scoreText = GameObject.FindGameObjectWithTag ("ScoreTextTag").GetComponent<Text> ();
		scoreText.text = string.Empty + score;
		//BestAnim
		bestLeft = GameObject.FindGameObjectWithTag ("BestLeftTag").GetComponent<RectTransform> ();
		bestRight = GameObject.FindGameObjectWithTag ("BestRightTag").GetComponent<RectTransform> ();
		bestCube = GameObject.FindGameObjectWithTag ("BestCubeTag").GetComponent<RectTransform> ();
		bestText = GameObject.FindGameObjectWithTag ("BestTextTag").GetComponent<Text> ();
		bestText.text = string.Empty + best;
		// The best and gems animators sit two levels above their cube objects.
		bestAnim = bestCube.transform.parent.parent.GetComponent<Animator> ();
		//GemsAnim
		gemsLeft = GameObject.FindGameObjectWithTag ("GemsLeftTag").GetComponent<RectTransform> ();
		gemsRight = GameObject.FindGameObjectWithTag ("GemsRightTag").GetComponent<RectTransform> ();
		gemsCube = GameObject.FindGameObjectWithTag ("GemsCubeTag").GetComponent<RectTransform> ();
		gemsText = GameObject.FindGameObjectWithTag ("GemsTextTag").GetComponent<Text> ();
		gemsText.text = string.Empty + gems;
		gemsAnim = gemsCube.transform.parent.parent.GetComponent<Animator> ();
		
		//Score
		gemsCube.transform.localScale = new Vector3 (gemsText.text.Length + 2, 1f, 1f);
		// The gems bar grows leftward from gemsRight: its cube is centred half a scaled width left
		// of it, and gemsLeft sits a full scaled width left. For 120 gems the text has 3
		// characters, so the scale is 5.
		gemsCube.transform.localPosition = new Vector2 (gemsRight.transform.localPosition.x - gemsCube.rect.width/2 * gemsCube.transform.localScale.x, gemsCube.transform.localPosition.y);
		gemsLeft.transform.localPosition = new Vector2 (gemsRight.transform.localPosition.x - gemsCube.rect.width * gemsCube.transform.localScale.x, gemsRight.transform.localPosition.y);
		
		//Best
		bestCube.transform.localScale = new Vector3 (bestText.text.Length + 2, 1f, 1f);
		// The best bar grows rightward from bestLeft; best 42 gives scale 4, so bestRight sits
		// four cube widths right of bestLeft.
		bestCube.transform.localPosition = new Vector2 (bestLeft.transform.localPosition.x + bestCube.rect.width/2 * bestCube.transform.localScale.x, bestCube.transform.localPosition.y);
		bestRight.transform.localPosition = new Vector2 (bestLeft.transform.localPosition.x + bestCube.rect.width * bestCube.transform.localScale.x, bestRight.transform.localPosition.y);
		//Shape
		scoreCube.transform.localScale = new Vector3 (scoreText.text.Length - 1, 1f, 1f);
		// Score endpoints sit at ±scale * 10, so one or two digits give scale 1 and the endpoints
		// move out to ±10.
		scoreRight.transform.localPosition = new Vector2 (scoreCube.transform.localScale.x * 10, scoreRight.transform.localPosition.y);
		scoreLeft.transform.localPosition = new Vector2 (-scoreCube.transform.localScale.x * 10, scoreLeft.transform.localPosition.y);
		//Hero
		hero = GameObject.FindGameObjectWithTag ("HeroTag").transform;
		heroPerant = GameObject.FindGameObjectWithTag ("HeroPerantTag").transform;
		//Main
		cam = GameObject.FindGameObjectWithTag ("MainCamera");
		// Later colour changes go through these shared materials, so every renderer using them
		// changes colour together.
		backMat = Resources.Load<Material>("Materials/back");
		buttonMat = Resources.Load<Material>("Materials/button");
		shapeMat = Resources.Load<Material>("Materials/shape");
		textMat = Resources.Load<Material>("Materials/text");
		textDarkMat = Resources.Load<Material> ("Materials/textDark");
		// Adds to whatever heroSkins already holds; the code after this assumes the list then has
		// every skin and at least seven entries.
		heroSkins.AddRange(Resources.LoadAll<Sprite>("Sprites/HeroSkins"));
		Font font = Resources.Load<Font>("Fonts/PrintBold");
		Sprite substrate = Resources.Load<Sprite>("Sprites/price");	

		// Camera must be known before scaleScreen; orthographicSize is the half-height, so for
		// example 1920 / 10 / 2 gives 96 pixels per world unit in the menu.
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		scaleScreen = Screen.height / cam.GetComponent<Camera> ().orthographicSize/2;

		scrollBarTargeting = false;
		toGameAnim = false;
		toMenuAnim = false;

		// Running total, so each skin costs more than the one before it.
		int summPrice = 0;

		// Price by index: 0 is free, indices 1 to 15 add 10 each (index 15 costs 150), 16 to 30
		// add 15 each (index 16 costs 165, index 30 costs 375), and from 31 on add 20 each (index
		// 31 costs 395).
		for (int i = 0; i < heroSkins.Count; i++) {

			if (i > 0 && i < 16) {
				summPrice += 10;
			} else if (i > 15 && i < 31) {
				summPrice += 15;
			} else if (i > 30) {
				summPrice += 20;
			}
			priceSkin.Add (summPrice);
		}

		// A stored string shorter than the skin count is padded: index 0 gets '1' so the free
		// first skin is owned, later ones get '0'. Stored "101" with five skins becomes "10100",
		// and an empty one with three skins becomes "100".
		if (PlayerPrefs.GetString ("skinPay").Length < heroSkins.Count) {
			skinPay = PlayerPrefs.GetString ("skinPay");
			for (int i = PlayerPrefs.GetString ("skinPay").Length; i < heroSkins.Count; i++) {

				if (i == 0) {
					skinPay += "1";
				} else {
					skinPay += "0";
				}
			}
		} else if (PlayerPrefs.GetString ("skinPay").Length > heroSkins.Count) {
			// A stored string longer than the skin count is cut to the count and saved back.
			skinPay = string.Empty;
			for (int i = 0; i < heroSkins.Count; i++) {
				skinPay += PlayerPrefs.GetString ("skinPay") [i];
			}
			PlayerPrefs.SetString ("skinPay", skinPay);
		} else {
			skinPay = PlayerPrefs.GetString ("skinPay");
		}

		// Rotates the list right by Count - skinChange + 3 steps, which moves the element at index
		// skinChange to index 3, the centre of the seven slots. With 40 skins and skinChange 5
		// that is 38 steps, and 5 + 38 = 43 ≡ 3.
		int shift = heroSkins.Count - PlayerPrefs.GetInt ("skinChange");
		for(int i = 0; i < shift + 3; i++) {
			heroSkins.Insert(0, heroSkins[heroSkins.Count - 1]);
			heroSkins.RemoveAt(heroSkins.Count - 1);
		}
		// Creates seven scroller slots, each showing heroSkins[i] for i = 0..6, with a substrate
		// child first and a price child second.
		scrollBar = GameObject.FindGameObjectWithTag ("ScrollBarTag").transform;
		for (int i = 0; i < 7; i++) {
			GameObject scroll = new GameObject ();
			scroll.name = "scroll" + i;
			scroll.AddComponent<RectTransform> ();
			scroll.transform.parent = scrollBar;
			// Slots are 60 units apart, from -180 to 180, so slot 3 sits at 0, the centre.
			scroll.transform.localPosition = new Vector2(i * 60 - 180, 0);
			scroll.AddComponent<Image> ();
			scroll.GetComponent<RectTransform> ().localScale = Vector3.one;
			// Sizes the slot from the sprite's texture rectangle, so a 125-pixel-wide sprite gets
			// width 60.
			scroll.GetComponent<RectTransform> ().sizeDelta = new Vector2 (60 * heroSkins [i].textureRect.width / 125, 60 * heroSkins [i].textureRect.height / 125);
			scroll.GetComponent<Image> ().sprite = heroSkins [i];
			scrollElement.Add (scroll.GetComponent<RectTransform>());

			//substrate----
			GameObject substrateObj = new GameObject ();
			// The substrate must stay child 0 of the slot: UpdateSkin and ScrollBarElementScale
			// get it with GetChild(0).
			substrateObj.name = "substrate";
			substrateObj.AddComponent<SpriteRenderer> ();
			substrateObj.GetComponent<SpriteRenderer> ().sprite = substrate;
			// Drawn behind the slot using backMat, so it follows palette changes.
			substrateObj.GetComponent<SpriteRenderer> ().sortingOrder = -2;
			substrateObj.GetComponent<SpriteRenderer> ().material = backMat;
			substrateObj.transform.parent = scroll.transform;
			substrateObj.transform.localPosition = Vector3.zero;

			//price--------
			GameObject priceObj = new GameObject ();
			// The price text must stay child 1; the ownership code clears or fills it by that
			// index.
			priceObj.AddComponent<TextMesh> ();
			priceObj.name = "price";
			priceObj.GetComponent<TextMesh> ().font = font;
			priceObj.GetComponent<TextMesh> ().text = string.Empty + priceSkin [i];
			priceObj.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
			priceObj.GetComponent<TextMesh> ().characterSize = 0.15f;
			priceObj.GetComponent<TextMesh> ().fontSize = 50;
			priceObj.GetComponent<MeshRenderer> ().material = font.material;
			priceObj.transform.parent = scroll.transform;
			// Sits one unit below the slot centre.
			priceObj.transform.localPosition = new Vector3 (0f, -1f, 0f);
		}
	
		// The three palettes run in parallel: index 0 of each is the current theme, and
		// FixedUpdate rotates all three together at every death.
		backColors.Add(Parse("#F7ACB5FF"));
		backColors.Add(Parse("#E3B1FAFF"));
		backColors.Add(Parse("#7ED3F7FF"));
		backColors.Add(Parse("#7FCBAEFF"));
		backColors.Add(Parse("#8CAFB6FF"));

		shapeColors.Add (Parse ("#FFF0EFFF"));
		shapeColors.Add (Parse ("#FCF2FDFF"));
		shapeColors.Add (Parse ("#E3F8FFFF"));
		shapeColors.Add (Parse ("#E5F6EBFF"));
		shapeColors.Add (Parse ("#E3EFF6FF"));

		buttonColors.Add (Parse ("#FFDFE7FF"));
		buttonColors.Add (Parse ("#F6E0FFFF"));
		buttonColors.Add (Parse ("#BFEAFFFF"));
		buttonColors.Add (Parse ("#C0EBD1FF"));
		buttonColors.Add (Parse ("#C3DAE6FF"));

		// textMat takes the button colour and textDarkMat the background colour, so text contrast
		// follows the theme.
		backMat.color = backColors[0];
		buttonMat.color = buttonColors [0];
		shapeMat.color = shapeColors [0];
		textMat.color = buttonColors [0];
		textDarkMat.color = backColors[0];
		Camera.main.GetComponent<Camera>().backgroundColor = backColors[0];

		// Modes: 0 plays effects and music, 1 plays effects only, 2 mutes everything;
		// MenuButton2Click cycles them in that order.
		audioMode = PlayerPrefs.GetInt("audioKey");
		// Mutes or unmutes the scroller, coin, score, own, button and music sources together, and
		// shows the matching sprite on the audio button.
		if(audioMode == 0){//AudioOn
			scrollBar.GetComponent<AudioSource>().mute = false;
			coin.GetComponent<AudioSource>().mute = false;
			scoreText.GetComponent<AudioSource>().mute = false;
			GetComponent<AudioSource>().mute = false;
			button1.transform.parent.GetComponent<AudioSource>().mute = false;
			MusicRem.GetComponent<AudioSource>().mute = false;
			MusicRem.GetComponent<AudioSource>().Play();
			buttonAudio.sprite = audioOn;
			 
		}else if(audioMode == 1){
			// Mode 1 keeps effects and stops the music.
			scrollBar.GetComponent<AudioSource>().mute = false;
			coin.GetComponent<AudioSource>().mute = false;
			scoreText.GetComponent<AudioSource>().mute = false;
			GetComponent<AudioSource>().mute = false;
			button1.transform.parent.GetComponent<AudioSource>().mute = false;
			MusicRem.GetComponent<AudioSource>().mute = true;
			MusicRem.GetComponent<AudioSource>().Stop();
			buttonAudio.sprite = audioSubOn;
		}else if(audioMode == 2){
			// Mode 2 mutes every source listed above.
			scrollBar.GetComponent<AudioSource>().mute = true;
			scoreText.GetComponent<AudioSource>().mute = true;
			coin.GetComponent<AudioSource>().mute = true;
			button1.transform.parent.GetComponent<AudioSource>().mute = true;
			GetComponent<AudioSource>().mute = true;
			MusicRem.GetComponent<AudioSource>().mute = true;
			MusicRem.GetComponent<AudioSource>().Play();
			buttonAudio.sprite = audioOff;
		}

	}


	/// <summary>
	/// Runs each frame: applies any pending video reward, keeps the score bar in step, runs the
	/// menu scroller or the collision and death-fall logic, advances transitions, and reads keys
	/// and touch for taps and scroller drags.
	/// </summary>
	void Update ()
	{
		// Moving average: starting from 0 with 0.016 s frames it becomes 0.0016 after one frame
		// and approaches 0.016 over later frames.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		// Clears the flag before granting, so each reward adds 15 gems once.
		if (videoRewardPending) {
			videoRewardPending = false;
			gems += 15;
			PlayerPrefs.SetInt("gemsKey", gems);
		}
		// The score bar animates in every state, so its shrink back after a reset also plays in
		// the menu.
		ScoreBar ();
		// Outside play and alive, the scroller runs only while the shop panel's x scale is 0, so a
		// drag in the shop does not move skins.
		if (!play) {
			if (!dieMode) {
				// The shop panel's scale is exactly 0 only when it is fully closed.
				if (shopBack.transform.localScale.x == 0) {
					ScrollBar ();
				}
                GemsScoreBar ();
            }
		} else {
			if (!dieMode) {
				// The first frame the hero overlaps any of the four sectors starts death: the
				// shape animator stops and the die sound plays once.
				if (HeroInSector (sectors [0].transform) || HeroInSector (sectors [1].transform) || HeroInSector (sectors [2].transform) || HeroInSector (sectors [3].transform)) {//HeroDeed!!!!
					dieMode = true;
					scoreText.GetComponent<AudioSource> ().PlayOneShot (dieAudio);
					shape.GetComponent<Animator> ().enabled = false;
				}
			} else {
				// The fall lasts until y reaches -9; the formula hits the clamp after about 0.86
				// s, since 10 * 0.856² ≈ 7.32.
				if (hero.transform.localPosition.y > -9f) {
					time += Time.deltaTime;
					// During the fall, heroPerant turns toward the first sector the hero overlaps,
					// and no sector is tested once it no longer overlaps one.
					if (HeroInSector (sectors [0].transform)) {
						AngelTarget (sectors [0].transform);
					} else if (HeroInSector (sectors [1].transform)) {
						AngelTarget (sectors [1].transform);
					} else if (HeroInSector (sectors [2].transform)) {
						AngelTarget (sectors [2].transform);
					} else if (HeroInSector (sectors [3].transform)) {
						AngelTarget (sectors [3].transform);
					}
					// Drops the hero from its orbit height -1.6765 with y = -1.6765 - g * t² / 2,
					// clamped to [-9, -1.6765].
					hero.transform.localPosition = new Vector2 (0f, Mathf.Clamp ((-1.6765f - g * time * time / 2f), -9f, -1.6765f));
					// bbPerant follows the hero 15% of the way each frame and rotates 15% toward
					// upright.
					bbPerant.transform.position = Vector2.Lerp (bbPerant.transform.position, hero.transform.position, 0.15f);
					bbPerant.localRotation = Quaternion.Slerp(bbPerant.localRotation, Quaternion.Euler(0,0,0), 0.15f);
				} else {
					// After landing, the trail is turned off; FixedUpdate takes that as the sign
					// that the reset can run.
					speed = -3.6f;
					hero.GetComponent<TrailRenderer> ().enabled = false;
				}
			}
		}

		// AnimController runs only while a transition is active, and each branch clears its own
		// flag when it finishes.
		if (toGameAnim || toMenuAnim || inShop || outShop) {
			AnimController ();
		}

		// Arrow keys set a fixed velocity that ScrollBar then slows to zero, one slot-ish nudge
		// per press.
		if (Input.GetKey (KeyCode.LeftArrow)) {
			scrollSpeed = -0.5f;
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			scrollSpeed = 0.5f;
		}

		// W acts like a tap: in game view (size 5) and while alive it flips direction, and the
		// first press starts play.
		if (Input.GetKeyDown (KeyCode.W)) {
			// An exact size of 5 means the camera animation into the game has finished.
			if (cam.GetComponent<Camera> ().orthographicSize == 5) {
				if (!dieMode) {
					move = -move;
					GetComponent<AudioSource>().PlayOneShot(tap);
					if (!play) {
						shape.GetComponent<Animator> ().enabled = true;
						tapAnim.SetBool ("anim", false);
						maxAngel = 0;
						minAngel = 0;
						angel = 0;
						play = true;
					}
				}

			}
		}

		// Touch: a new touch stops scroller momentum, and in game view it flips direction. Unlike
		// W, the flip happens even during death, but starting play needs dieMode to be false.
		if (Input.touchSupported && Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				scrollSpeed = 0;
				if (cam.GetComponent<Camera> ().orthographicSize == 5) {
					move = -move;
					GetComponent<AudioSource>().PlayOneShot(tap);
					if (!play && !dieMode) {
						shape.GetComponent<Animator> ().enabled = true;
						tapAnim.SetBool ("anim", false);
						maxAngel = 0;
						minAngel = 0;
						angel = 0;
						play = true;
					}
				}
			}

			// Clears the previous position on begin, cancel and end so a new drag never measures
			// from an old touch.
			if (Input.GetTouch (0).phase == TouchPhase.Began || Input.GetTouch (0).phase == TouchPhase.Canceled || Input.GetTouch (0).phase == TouchPhase.Ended) {
				touchX = 0;
			}
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				// Drags count only between 11.5 and 18 world units above the screen bottom, the
				// scroller band.
				if (Input.GetTouch(0).position.y / scaleScreen >= 11.5f) {
					if (Input.GetTouch(0).position.y / scaleScreen <= 18f) {
						if (touchX != 0) {
							// Velocity is the drag in world units since the last frame; it is
							// skipped on the first moved frame because touchX is still 0.
							scrollSpeed = (Input.GetTouch(0).position.x - touchX) / scaleScreen;
						}
					}
				}
			}
		}
		// Remembers the current x for the next frame's delta, or clears it when no touch is held
		// or it is in another phase.
		if (Input.touchSupported && Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (0).phase == TouchPhase.Stationary) {
				touchX = Input.GetTouch (0).position.x;
			} else {
				touchX = 0;
			}
		} else {
			touchX = 0;
		}
	}

	/// <summary>
	/// Runs at the fixed step: while playing and alive it scores, updates sectors and changes
	/// speed; it always spins the hero; it orbits the hero while alive or zoomed out; and after a
	/// landed death it resets the round.
	/// </summary>
	void FixedUpdate ()
	{
		// speed changes by 0.45 per step, so going from -3.6 to 3.6 takes 16 steps after a tap.
		if (!dieMode) {
			if (play) {
				ScoreCounter ();
				UpdateSectors ();
				speed = Mathf.Clamp (speed += 0.45f * move, -3.6f, 3.6f);
				// Tilt follows speed: ±3.6 gives ∓27 degrees.
				bbPerant.localEulerAngles = new Vector3(0, 0, -speed * 7.5f);
			}
		}
		// The hero sprite spins four times faster than it orbits, in the opposite sense.
		hero.localEulerAngles = new Vector3 (0, 0, hero.localEulerAngles.z + speed * -4);
		// The orbit keeps going in the menu and while the camera is still zoomed out; during a
		// game-view death it freezes so the fall can happen.
		if (!dieMode || cam.GetComponent<Camera> ().orthographicSize > 5) {
			heroPerant.eulerAngles = new Vector3 (0, 0, heroPerant.eulerAngles.z + speed);
		} else if (!hero.GetComponent<TrailRenderer> ().enabled) {
			// y below -8.8 means the fall has landed near its -9 floor.
			if (hero.transform.localPosition.y < -8.8f) {
				// Clears all hazards, then seeds one random warning at a non-zero alpha, as Start
				// does, for the next round.
				for (int i = 0; i < sectors.Length; i++) {
					sectors [i].transform.localScale = new Vector3 (0, 1f, 1f);
					warnSectors [i].GetComponent<SpriteRenderer> ().color = new Color(warnSectors [i].GetComponent<SpriteRenderer> ().color.r, warnSectors [i].GetComponent<SpriteRenderer> ().color.g, warnSectors [i].GetComponent<SpriteRenderer> ().color.b, 0);
				}

				int firstWarn = Random.Range(0, warnSectors.Length);
				warnSectors [firstWarn].GetComponent<SpriteRenderer> ().color = new Color(warnSectors [firstWarn].GetComponent<SpriteRenderer> ().color.r, warnSectors [firstWarn].GetComponent<SpriteRenderer> ().color.g, warnSectors [firstWarn].GetComponent<SpriteRenderer> ().color.b, 0.005f);
				// Parks the coin off screen at y 20 and marks it inactive.
				coin.localPosition = new Vector2 (0, 20);
				coin.GetComponent<Animator> ().SetBool ("Anim", false);
				coinActiv = false;
				scrollBarTargeting = false;
				scrollSpeed = 0;
				targetScale = 0;
				targetBar = 0;
				speed = -3.6f;


				//Switch Color--
				backColors.Add (backColors [0]);
				// Moves the first entry of each palette to the end, so each death moves to the
				// next of the five themes and wraps around.
				backColors.RemoveAt (0);

				shapeColors.Add (shapeColors [0]);
				shapeColors.RemoveAt (0);

				buttonColors.Add (buttonColors [0]);
				buttonColors.RemoveAt (0);

				backMat.color = backColors[0];
				buttonMat.color = buttonColors [0];
				shapeMat.color = shapeColors[0];
				textMat.color = buttonColors [0];
				textDarkMat.color = backColors[0];
				Camera.main.GetComponent<Camera>().backgroundColor = backColors[0];



				// Starts the return to the menu; AnimController later clears dieMode and restores
				// the trail when the gem bar is fully hidden.
				toGameAnim = false;
				toMenuAnim = true;

				//Deed--
				maxAngel = 0;
				minAngel = 0;
				angel = 0;
				move = -1;
				time = 0;
				k = 1f;

				// play is still true here after a normal death, so this branch only runs if the
				// reset happens outside play.
				if (!play) {
					tapAnim.SetBool ("anim", false);
				}
				play = false;
				// Puts the hero and bbPerant back at the orbit height and matches the tilt to
				// speed -3.6.
				hero.transform.localPosition = new Vector2 (0f, -1.6765f);
				bbPerant.localEulerAngles = new Vector3(0, 0, -speed * 7.5f);
				bbPerant.localPosition = hero.transform.localPosition;
			}
		}


    }

    //AdClick
    public void BottonADSClick() {
        // Moves the ad button between button1 and button5 each use and hides it; the reward itself
        // arrives later through the video callback.
        if (rewardBasedVideo.IsLoaded()) {
            buttonADS.active = false;
            // Alternates the parent so the next appearance is at the other menu button, 100 units
            // above it.
            if (buttonADS.transform.parent == button1.transform){
                buttonADS.transform.parent = button5.transform;
            }else{
                buttonADS.transform.parent = button1.transform;
            }
            buttonADS.transform.localPosition = new Vector2(0f, 100f);
            coin.GetComponent<AudioSource>().PlayOneShot(coinAudio);
            // Gems are not added here; HandleRewardBasedVideoRewarded sets the flag Update reads.
            ShowRewardBasedVideo();
        }
        // The button is hidden even when no video was loaded.
        buttonADS.active = false;
    }
    /// <summary>
    /// Starts closing the shop only when no other transition runs, so two transitions never
    /// overlap.
    /// </summary>
    public void ShopBackButton () {
		if (!inShop && !outShop && !toGameAnim && !toMenuAnim) {
			outShop = true;
			componentAnalitycs.LogScreen("Menu");
		}
	}

	/// <summary>
	/// AddGems1 to AddGems4 each start a purchase; the result comes back through the billing
	/// events, and OnPurchaseSucceded grants the gems.
	/// </summary>
	public void AddGems1 () {
		OpenIAB.purchaseProduct(SKU1);
	}

	public void AddGems2 () {
		OpenIAB.purchaseProduct(SKU2);
	}

	public void AddGems3 () {
		OpenIAB.purchaseProduct(SKU3);
	}

	public void AddGems4 () {
		OpenIAB.purchaseProduct(SKU4);
    }



	/// <summary>
	/// Runs each hazard slot as a cycle: warning alpha rises to 1, then the sector grows to full
	/// scale, then ReActivator picks new warnings, the warning is cleared and the sector shrinks
	/// back to 0.
	/// </summary>
	void UpdateSectors ()
	{
		// Rate comes from k before this step's increase; at k = 1 a warning seeded at 0.005 needs
		// about 199 steps to reach alpha 1.
		speedGame = 0.005f * k;
		// Keeps ReActivator to one call per step even if several sectors reach full size together.
		bool reactivated = false;
        // UpdateSectors is called only during play, so the else branch does not run from
        // FixedUpdate.
        if (play) {
            k = Mathf.Clamp(k + 0.05f * Time.fixedDeltaTime, 1, 5);
        } else {
            k = 0;
        }
        // Each index handles a warning and its sector together; the checks run in order, so one
        // slot can move through several phases in one step.
        for (int i = 0; i < warnSectors.Length; i++) {
            // A warning at alpha 0 is idle and does not fade in; only a seeded non-zero alpha
            // starts it.
            if (warnSectors[i].GetComponent<SpriteRenderer>().color.a != 0)
            {
                warnSectors[i].GetComponent<SpriteRenderer>().color = new Color(warnSectors[i].GetComponent<SpriteRenderer>().color.r, warnSectors[i].GetComponent<SpriteRenderer>().color.g, warnSectors[i].GetComponent<SpriteRenderer>().color.b, Mathf.Clamp(warnSectors[i].GetComponent<SpriteRenderer>().color.a + speedGame, 0f, 1f));
            }

            // Approximately is used because repeated additions of speedGame may not land exactly
            // on 1, though the clamp usually makes it exact.
            if (Mathf.Approximately(warnSectors[i].GetComponent<SpriteRenderer>().color.a, 1))
            {
                sectors[i].transform.localScale = new Vector3(Mathf.Clamp(sectors[i].transform.localScale.x + speedGame, 0f, 1f), sectors[i].transform.localScale.y, sectors[i].transform.localScale.z);
            }

            // A full sector under a full warning is the moment new warnings are chosen.
            if (Mathf.Approximately(sectors[i].transform.localScale.x, 1))
            {
                if (warnSectors[i].GetComponent<SpriteRenderer>().color.a == 1)
                {
                    if (!reactivated) {
                        ReActivator(warnSectors, sectors);
                        reactivated = true;
                    }
                }
            }

            // Clearing the warning here makes the next check shrink this sector in the same step.
            if (Mathf.Approximately(sectors[i].transform.localScale.x, 1))
            {
                if (warnSectors[i].GetComponent<SpriteRenderer>().color.a == 1)
                {
                    warnSectors[i].GetComponent<SpriteRenderer>().color = new Color(warnSectors[i].GetComponent<SpriteRenderer>().color.r, warnSectors[i].GetComponent<SpriteRenderer>().color.g, warnSectors[i].GetComponent<SpriteRenderer>().color.b, 0);
                }
            }

            // Sectors without a warning shrink back at the same rate; when they reach 0
            // ReActivator can choose them.
            if (warnSectors[i].GetComponent<SpriteRenderer>().color.a == 0)
            {
                if (sectors[i].transform.localScale.x != 0)
                {
                    sectors[i].transform.localScale = new Vector3(Mathf.Clamp(sectors[i].transform.localScale.x - speedGame, 0f, 1f), sectors[i].transform.localScale.y, sectors[i].transform.localScale.z);
                }
            }
        }
	}

	/// <summary>
	/// Chooses new warnings among idle slots, where both alpha and sector scale are 0. With two or
	/// more other slots busy it lights one; otherwise it lights one with about 25% chance and two
	/// with about 75%. The first one lit also gets the coin if none is active.
	/// </summary>
	void ReActivator(GameObject[] warnArray, GameObject[] sectorArray){
		// Collects the idle warning objects; the same index in sectorArray gives the matching
		// sector.
		List<GameObject> activatList = new List<GameObject> ();
		for (int i = 0; i < warnArray.Length; i++) {
			if (warnArray [i].GetComponent<SpriteRenderer>().color.a == 0) {
				if (sectorArray [i].transform.localScale.x == 0) {
					activatList.Add (warnArray [i]);
				}
			}
		}

		// Zeroes the alpha of every warning that differs from some idle entry: with two or more
		// idle entries that is every warning, and with one it is every warning except it.
		for (int i = 0; i < warnArray.Length; i++) {
			for (int j = 0; j < activatList.Count; j++) {
				if (warnArray [i] != activatList [j]) {
					warnArray [i].GetComponent<SpriteRenderer> ().color = new Color(warnArray [i].GetComponent<SpriteRenderer> ().color.r, warnArray [i].GetComponent<SpriteRenderer> ().color.g, warnArray [i].GetComponent<SpriteRenderer> ().color.b, 0);;
				}
			}
		}

		// With four slots, this branch runs when at most two are idle.
		if (warnArray.Length - activatList.Count >= 2) {
			int ind = Random.Range (0, activatList.Count);
			activatList [ind].GetComponent<SpriteRenderer> ().color = new Color(activatList [ind].GetComponent<SpriteRenderer> ().color.r, activatList [ind].GetComponent<SpriteRenderer> ().color.g, activatList [ind].GetComponent<SpriteRenderer> ().color.b, 0.01f);
			if (!coinActiv) {
				Coin (activatList [ind].transform);
			}
		} else {
			// Random.value > 0.75 picks the single-warning case about a quarter of the time.
			if (Random.value > 0.75f) {
				int ind = Random.Range (0, activatList.Count);
				activatList [ind].GetComponent<SpriteRenderer> ().color = new Color(activatList [ind].GetComponent<SpriteRenderer> ().color.r, activatList [ind].GetComponent<SpriteRenderer> ().color.g, activatList [ind].GetComponent<SpriteRenderer> ().color.b, 0.01f);
				if (!coinActiv) {
					Coin (activatList [ind].transform);
				}
			} else {
				// Lights one idle warning, removes it from the list, then lights a second from the
				// rest; only the first can get a coin.
				int ind = Random.Range (0, activatList.Count);
				activatList [ind].GetComponent<SpriteRenderer> ().color = new Color(activatList [ind].GetComponent<SpriteRenderer> ().color.r, activatList [ind].GetComponent<SpriteRenderer> ().color.g, activatList [ind].GetComponent<SpriteRenderer> ().color.b, 0.01f);
				if (!coinActiv) {
					Coin (activatList [ind].transform);
				}
				// Removing it first keeps the second pick from landing on the same slot.
				activatList.Remove (activatList [ind]);
				ind = Random.Range (0, activatList.Count);
				activatList [ind].GetComponent<SpriteRenderer> ().color = new Color(activatList [ind].GetComponent<SpriteRenderer> ().color.r, activatList [ind].GetComponent<SpriteRenderer> ().color.g, activatList [ind].GetComponent<SpriteRenderer> ().color.b, 0.01f);
			}
		}
	}

	/// <summary>
	/// Places the coin on the orbit circle within 40 degrees either side of the given warning's
	/// angle and starts its animation.
	/// </summary>
	public void Coin(Transform sector){
		// A sector at 90 degrees gives a coin angle between 50 and 130.
		float angle = Random.Range (sector.localEulerAngles.z - 40, sector.localEulerAngles.z + 40);
		float radius = 1.6765f;

		// x = sin and y = -cos on radius 1.6765, so angle 0 puts the coin at (0, -1.6765), the
		// hero's rest point, and 90 puts it at (1.6765, 0).
		coin.transform.localPosition = new Vector2 (Mathf.Sin (angle * Mathf.Deg2Rad) * radius, -Mathf.Cos (angle * Mathf.Deg2Rad) * radius);
		coinActiv = true;
		coin.GetComponent<Animator>().SetBool("Anim", true);
	}

	//MenuToGame
	void AnimController(){
		// Cascade threshold: the next button starts once the previous one's y scale passes 0.85
		// (hiding) or 0.15 (expanding).
		float scale = 0.85f;
		// Menu to game: buttons hide in a chain from button5 to button1, the gem and best bars
		// collapse, the scroller slides out, then the camera animates to size 5 and the flag
		// clears.
		if (toGameAnim) {
			// The chain starts only from a fully expanded button5, which also stops the play
			// button animation.
			if (button5.transform.localScale.y == 1) {
				playAnim.SetBool ("anim", false);
				button5.SetBool ("hide", true);
			}
			// Each button hides when the one before it drops below 0.85, giving a staggered wave.
			if (button5.transform.localScale.y < scale) {
				button4.SetBool ("hide", true);
			}
			if (button4.transform.localScale.y < scale) {
				button3.SetBool ("hide", true);
				if (gemsAnim.GetComponent<RectTransform>().localScale.x == 1) {
					gemsAnim.SetTrigger ("comp");
					bestAnim.SetTrigger ("comp");
				}
			}
			if (button3.transform.localScale.y < scale) {
				button2.SetBool ("hide", true);
			}
			if (button2.transform.localScale.y < scale) {
				button1.SetBool ("hide", true);
			}
			// Once the last button is hiding, the hide flags are cleared so later expansions start
			// from a clean state, and the scroller slides away.
			if (button1.transform.localScale.y < scale) {
				scrollBar.parent.GetComponent<Animator> ().SetBool ("anim", true);
				button1.SetBool ("hide", false);
				button2.SetBool ("hide", false);
				button3.SetBool ("hide", false);
				button4.SetBool ("hide", false);
				button5.SetBool ("hide", false);
			}

			// The camera switches to its game animation only after the scroller has moved past x
			// 300 and while still at menu size 10.
			if (scrollBar.parent.GetComponent<RectTransform> ().localPosition.x > 300 && cam.GetComponent<Camera> ().orthographicSize == 10) {
				cam.GetComponent<Animator> ().SetBool ("menu", false);
				tapAnim.SetBool ("anim", true);
				cam.GetComponent<Animator> ().SetBool ("game", true);

			}
			// Size 5 marks arrival; taps only flip direction and start play at this size.
			if (cam.GetComponent<Camera> ().orthographicSize == 5) {
				toGameAnim = false;
				buttonADS.active = false;
				componentAnalitycs.LogScreen("Game");
			}

		} else if (toMenuAnim) {
			// Game to menu: the camera zooms out, the scroller returns, then buttons expand from
			// button5 to button1, and dieMode clears when the gem bar reappears.
			if (cam.GetComponent<Camera> ().orthographicSize == 5) {
				button1.SetBool ("hide", false);
				button2.SetBool ("hide", false);
				button3.SetBool ("hide", false);
				button4.SetBool ("hide", false);
				button5.SetBool ("hide", false);

				cam.GetComponent<Animator> ().SetBool ("game", false);	
				cam.GetComponent<Animator> ().SetBool ("menu", true);
				playAnim.SetBool ("anim", true);
			}
			// The scroller starts coming back once the zoom-out passes size 8.5.
			if (cam.GetComponent<Camera> ().orthographicSize > 8.5f) {
				scrollBar.parent.GetComponent<Animator> ().SetBool ("anim", false);
			}
			// button5 expands only once the returning scroller is between x -100 and 200.
			if (scrollBar.parent.GetComponent<RectTransform> ().localPosition.x > -100) {
				if (scrollBar.parent.GetComponent<RectTransform> ().localPosition.x < 200) {
					button5.SetBool ("expan", true);
				}
			}
			// Each later button expands when the previous one's y scale goes above 0.15.
			if (button5.transform.localScale.y > 1f - scale) {
				button4.SetBool ("expan", true);
			}
			if (button4.transform.localScale.y > 1f - scale) {
				button3.SetBool ("expan", true);
				// A fully collapsed gem bar is taken as the sign that the death sequence is over,
				// so play rules take effect again and both bars expand.
				if (gemsAnim.GetComponent<RectTransform>().localScale.x == 0) {
					dieMode = false;
					hero.GetComponent<TrailRenderer> ().enabled = true;
					gemsAnim.SetTrigger ("expan");
					bestAnim.SetTrigger ("expan");
				}
			}
			if (button3.transform.localScale.y > 1f - scale) {
				button2.SetBool ("expan", true);
			}
			if (button2.transform.localScale.y > 1f - scale) {
				button1.SetBool ("expan", true);
			}
			// When button1 is full size the return is done: flags reset, the ad button shows if a
			// video is loaded, and players without the ad-removal marker get an interstitial about
			// 30% of the time.
			if (button1.transform.localScale.y == 1) {
				button1.SetBool ("expan", false);
				button2.SetBool ("expan", false);
				button3.SetBool ("expan", false);
				button4.SetBool ("expan", false);
				button5.SetBool ("expan", false);
				toMenuAnim = false;
                if (rewardBasedVideo.IsLoaded())
                {
                    buttonADS.active = true;
                }
                else {
                    buttonADS.active = false;
                }
				componentAnalitycs.LogScreen("Menu");
                // Random.value > 0.7 is true about three times in ten.
                if (PlayerPrefs.GetInt("adsKey") != 321123) {
                    if (Random.value > 0.7f)
                    {
                        ShowInterstitial();
                    }
                }
            }
		} else if (inShop) {
			// Opening the shop: an empty curtain is moved on screen and starts filling; past 42.5%
			// fill the shop panel opens; inShop clears when the panel reaches full scale.
			if (curtainAnim.GetComponent<Image> ().fillAmount == 0) {
				curtainAnim.transform.parent.position = new Vector3 (0, 0, 10);
				scrollSpeed = 0;
				curtainAnim.SetBool ("anim", true);
			} else if(curtainAnim.GetComponent<Image> ().fillAmount > scale*0.5f){
				shopBack.SetBool("anim", true);
			}
			// The shop is open only when the panel's x scale is exactly 1.
			if (shopBack.transform.localScale.x == 1) {
				inShop = false;
			}
		} else if (outShop) {
			// Closing: a fully open panel and curtain start reversing, and once the curtain fill
			// is back to 0 it moves off screen and outShop clears.
			if (shopBack.transform.localScale.x == 1) {
				shopBack.SetBool ("anim", false);
				curtainAnim.SetBool ("anim", false);
			}
			if (curtainAnim.GetComponent<Image> ().fillAmount == 0) {
				outShop = false;
				// The curtain rests at x 12 while the shop is closed.
				curtainAnim.transform.parent.position = new Vector3 (12, 0, 10);
				scrollSpeed = 0;
			}
		}
	}

	/// <summary>
	/// Refreshes all seven slots from skinPay: owned skins show in full colour with substrate and
	/// price hidden, others are dimmed to 40% black with their price shown.
	/// </summary>
	void UpdateSkin ()
	{
		for (int i = 0; i < scrollElement.Count; i++) {
			// Removes the first ten characters of the sprite name and parses the rest, so a sprite
			// named HeroSkins_12 gives index 12 into skinPay and priceSkin.
			if (skinPay [System.Convert.ToInt16 (scrollElement [i].gameObject.GetComponent<Image> ().sprite.name.Remove (0, 10))] == '1') {
				scrollElement [i].gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				// Relies on the child order made in StartGeneric: 0 is the substrate, 1 is the
				// price text.
				scrollElement [i].transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0f);
				scrollElement [i].transform.GetChild (1).gameObject.GetComponent<TextMesh> ().text = string.Empty;
			} else {
				scrollElement [i].gameObject.GetComponent<Image> ().color = new Color (0, 0, 0, 0.4f);
				scrollElement [i].transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color = Color.white;
				scrollElement [i].transform.GetChild (1).gameObject.GetComponent<TextMesh> ().text = string.Empty + priceSkin [System.Convert.ToInt16 (scrollElement [i].GetComponent<Image> ().sprite.name.Remove (0, 10))];
			}
		}
	}
	/// <summary>
	/// Menu scroller step: in menu view it slows the velocity, then snaps to an even position and
	/// selects the owned centre skin, or else moves by velocity or toward a button target, and then
	/// rescales and wraps the slots.
	/// </summary>
	void ScrollBar ()
	{
		// During the menu-to-game transition only the slot rescaling below runs.
		if (!toGameAnim) {
			// Exact size 10 means the menu view is settled.
			if (cam.GetComponent<Camera> ().orthographicSize == 10) {
				// Friction removes 5% of the speed, at least 0.005 per frame, and never crosses
				// zero: 0.5 becomes 0.475, and 0.05 becomes 0.045.
				if (scrollSpeed >= 0) {
					scrollSpeed = Mathf.Clamp (scrollSpeed - Mathf.Clamp (Mathf.Abs (scrollSpeed * 0.05f), 0.005f, 200f), 0, 200);
				} else {
					scrollSpeed = Mathf.Clamp (scrollSpeed + Mathf.Clamp (Mathf.Abs (scrollSpeed * 0.05f), 0.005f, 200f), -200, 0);
				}

				// Snapping and skin selection happen only when the scroller is at rest and no
				// transition or button target is active.
				if (!scrollBarTargeting && !toMenuAnim && !toGameAnim && scrollSpeed == 0) {
					// Snaps to even world positions: x 3.6 rounds to 4 and is kept, x 2.9 rounds
					// to odd 3 and goes to round(3.9) = 4, x 1.2 rounds to 1 and goes to 2. Each
					// frame moves 15% of the way.
					if (Mathf.Round (scrollBar.transform.position.x) != scrollBar.transform.position.x || Mathf.Round (scrollBar.transform.position.x + 1) != scrollBar.transform.position.x) {
						if (Mathf.Round (scrollBar.transform.position.x) % 2 == 0) {
							scrollBar.transform.position = Vector2.Lerp (scrollBar.transform.position, new Vector2 (Mathf.Round (scrollBar.transform.position.x), scrollBar.transform.position.y), 0.15f);
						} else if (Mathf.Round (scrollBar.transform.position.x) % 2 != 0) {
							scrollBar.transform.position = Vector2.Lerp (scrollBar.transform.position, new Vector2 (Mathf.Round (scrollBar.transform.position.x + 1), scrollBar.transform.position.y), 0.15f);
						}
					}

					// Selects and saves the skin in slot 3 once it is owned and not already on the
					// hero, so browsing to a locked skin does not change the selection.
					if (skinPay [System.Convert.ToInt16 (heroSkins [3].name.Remove (0, 10))] == '1' && hero.GetComponent<SpriteRenderer> ().sprite != heroSkins [3]) {
						hero.GetComponent<SpriteRenderer> ().sprite = heroSkins [3];
						PlayerPrefs.SetInt ("skinChange", System.Convert.ToInt16 (heroSkins [3].name.Remove (0, 10)));
					}
				} else {
					// Button targets take over from free scrolling until ScrollBarTargeting
					// reaches its goal.
					if (scrollBarTargeting) {
						ScrollBarTargeting (targetScale, targetBar);
					} else {
						// Moves the scroller by the current velocity, in world units per frame.
						scrollBar.transform.position = new Vector2 (scrollBar.transform.position.x + scrollSpeed, scrollBar.transform.position.y);
					}
				}
			}
		}
		// Runs in every case so slot scales and wrapping stay current during transitions too.
		ScrollBarElementScale ();
	}

    /// <summary>
    /// Counts a point each time the hero's total swing covers a full circle: maxAngel plus
    /// |minAngel| reaching 360, counted in either direction or both. At a steady 3.6 degrees per
    /// step that is 100 fixed steps.
    /// </summary>
    void ScoreCounter()
    {
        // speed is signed, so turning back lowers angel and can push minAngel down instead.
        angel += speed;
        if (angel > maxAngel)
        {
            maxAngel = angel;
        }

        if (angel < minAngel)
        {
            minAngel = angel;
        }

        // Resets the whole swing record after each point, so the next point needs a fresh 360
        // degrees.
        if (maxAngel + System.Math.Abs(minAngel) >= 360f)
        {
            score += 1;
            maxAngel = 0;
            minAngel = 0;
            angel = 0;
            scoreText.GetComponent<Animator>().SetTrigger("anim");
            // Scores up to the record play the normal sound; passing the record plays the best
            // sound, saves the new best, resizes its bar and reports it.
            if (score <= best)
            {
                scoreText.GetComponent<AudioSource>().PlayOneShot(scoreAudio);
            }
            else
            {
                scoreText.GetComponent<AudioSource>().PlayOneShot(bestAudio);
                if (score > best)
                {

                    best = score;
                    crown.SetBool("anim", true);
                    PlayerPrefs.SetInt("bestKey", best);
                    BestScoreBar();
                    OnAddScoreToLeaderBorad(best);
                }
            }
        }
    }

	/// <summary>
	/// Wraps slots that leave the ±7 world band to the other end and rotates heroSkins to match,
	/// then scales each slot by distance from centre. During the menu-to-game transition it only
	/// scales, and hides the two edge slots.
	/// </summary>
	void ScrollBarElementScale ()
	{
		for (int i = 0; i < scrollElement.Count; i++) {
			if (!toGameAnim) {
				if (cam.GetComponent<Camera> ().orthographicSize == 10) {
					// A slot at or past x -7 jumps 420 local units (7 * 60) to the right end;
					// heroSkins rotates left so the new right-end skin is heroSkins[6], and index
					// 3 stays the centre skin.
					if (scrollElement [i].transform.position.x <= -scrollElement.Count) {
						scrollElement [i].transform.localPosition = new Vector2 (scrollElement [i].transform.localPosition.x + scrollElement.Count * 2 * 30, 0);
						// Rotating the list one step per wrap keeps heroSkins[0..6] matching the
						// slots from left to right.
						heroSkins.Add (heroSkins [0]);
						heroSkins.RemoveAt (0);
						scrollElement [i].GetComponent<RectTransform> ().sizeDelta = new Vector2 (60 * heroSkins [6].textureRect.width / 125, 60 * heroSkins [6].textureRect.height / 125);
						scrollElement [i].GetComponent<Image> ().sprite = heroSkins [6];

						scrollBar.GetComponent<AudioSource> ().PlayOneShot (tik);

						if (skinPay [System.Convert.ToInt16 (scrollElement [i].GetComponent<Image> ().sprite.name.Remove (0, 10))] == '1') {
							scrollElement [i].gameObject.GetComponent<Image>().color = new Color (1f, 1f, 1f, 1f);
							scrollElement [i].transform.GetChild (0).gameObject.GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, 0f);
							scrollElement [i].transform.GetChild (1).gameObject.GetComponent<TextMesh>().text = string.Empty;
						} else {
							scrollElement [i].gameObject.GetComponent<Image>().color = new Color (0, 0, 0, 0.4f);
							scrollElement [i].transform.GetChild (0).gameObject.GetComponent<SpriteRenderer>().color = Color.white;
							scrollElement [i].transform.GetChild (1).gameObject.GetComponent<TextMesh>().text = string.Empty + priceSkin [System.Convert.ToInt16 (scrollElement [i].GetComponent<Image> ().sprite.name.Remove (0, 10))];
						}
					}else if(scrollElement [i].transform.position.x > scrollElement.Count) {
						// Mirror of the left wrap: the slot jumps 420 units to the left end and
						// heroSkins rotates right so it shows heroSkins[0].
						scrollElement [i].transform.localPosition = new Vector2 (scrollElement [i].transform.localPosition.x - scrollElement.Count * 2 * 30, 0);
						heroSkins.Insert(0, heroSkins[heroSkins.Count-1]);
						heroSkins.RemoveAt (heroSkins.Count - 1);
						scrollElement [i].GetComponent<RectTransform> ().sizeDelta = new Vector2 (60 * heroSkins [0].textureRect.width / 125, 60 * heroSkins [0].textureRect.height / 125);
						scrollElement [i].GetComponent<Image> ().sprite = heroSkins [0];

						scrollBar.GetComponent<AudioSource> ().PlayOneShot (tik);

						if (skinPay [System.Convert.ToInt16 (scrollElement [i].GetComponent<Image> ().sprite.name.Remove (0, 10))] == '1') {
							scrollElement [i].gameObject.GetComponent<Image>().color = new Color (1f, 1f, 1f, 1f);
							scrollElement [i].transform.GetChild (0).gameObject.GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, 0f);
							scrollElement [i].transform.GetChild (1).gameObject.GetComponent<TextMesh>().text = string.Empty;
						} else {
							scrollElement [i].gameObject.GetComponent<Image>().color = new Color (0, 0, 0, 0.4f);
							scrollElement [i].transform.GetChild (0).gameObject.GetComponent<SpriteRenderer>().color = Color.white;
							scrollElement [i].transform.GetChild (1).gameObject.GetComponent<TextMesh>().text = string.Empty + priceSkin [System.Convert.ToInt16 (scrollElement [i].GetComponent<Image> ().sprite.name.Remove (0, 10))];
						}

					}
					// Scale is sqrt((5 - |x|) / 5): x 0 gives 1, x 2 gives sqrt(0.6) ≈ 0.77, and
					// |x| of 5 or more gives 0.
					if (scrollElement [i].transform.position.x <= 5.5f && scrollElement [i].transform.position.x >= -5.5f) {
						float scale = Mathf.Clamp (Mathf.Sqrt (Mathf.Clamp (5 - Mathf.Abs (scrollElement [i].transform.position.x), 0, 5) / 5), 0f, 1f);
						scrollElement [i].transform.localScale = new Vector3 (scale, scale, 1f);
					} else {
						scrollElement [i].transform.localScale = new Vector3 (0, 0, 1f);
					}
				}
			} else {
				// During the menu-to-game transition, slots showing heroSkins[0] or heroSkins[6]
				// are hidden, so only the inner five can show.
				if (scrollElement [i].transform.position.x <= 5.5f && scrollElement [i].transform.position.x >= -5.5f && scrollElement [i].GetComponent<Image> ().sprite != heroSkins [0] && scrollElement [i].GetComponent<Image> ().sprite != heroSkins [6]) {
					float scale = Mathf.Clamp (Mathf.Sqrt (Mathf.Clamp (5 - Mathf.Abs (scrollElement [i].transform.position.x), 0, 5) / 5), 0f, 1f);
					scrollElement [i].transform.localScale = new Vector3 (scale, scale, 1f);
				} else {
					scrollElement [i].transform.localScale = new Vector3 (0, 0, 1f);
				}
			}
		}
	}

	/// <summary>
	/// Moves the scroller toward round(targetBar + targetScale) by 15% per frame and stops
	/// targeting once the rounded position matches the target.
	/// </summary>
	void ScrollBarTargeting (int targetScale, float targetBar)
	{
		// Compares rounded values, so it stops once the scroller rounds to the target; ScrollBar's
		// even snapping then settles it.
		if (Mathf.Approximately (Mathf.Round (scrollBar.transform.position.x), Mathf.Round (targetBar + targetScale))) {
			scrollBarTargeting = false;
			targetBar = 0;
			targetScale = 0;
		} else {
			// From x 0 with target +2: 0.3 after one frame, then 0.555, and so on toward 2.
			scrollBar.transform.position = Vector2.Lerp (scrollBar.transform.position, new Vector2 (Mathf.Round(targetBar + targetScale), scrollBar.transform.position.y), 0.15f);
		}
	}

	/// <summary>
	/// Buys the centre skin (heroSkins[3]) when the player has enough gems and does not own it yet;
	/// it deducts the price, marks and saves ownership, selects the skin, refreshes slot tints and
	/// toggles bbHead. A locked skin without enough gems plays the refusal sound, and an owned skin
	/// does nothing.
	/// </summary>
	void SkinPay ()
	{
		// Price and ownership are looked up by the number in the sprite name, the same index
		// UpdateSkin uses.
		if (priceSkin [System.Convert.ToInt16 (heroSkins [3].name.Remove (0, 10))] <= gems && skinPay [System.Convert.ToInt16 (heroSkins [3].name.Remove (0, 10))] != '1') {
			scrollBar.GetComponent<AudioSource> ().PlayOneShot (payAudio);
			// Strings are immutable, so the flag is set in a char array and the string rebuilt.
			char[] c = skinPay.ToCharArray ();
			gems -= priceSkin [System.Convert.ToInt16 (heroSkins [3].name.Remove (0, 10))];
			c [System.Convert.ToInt16 (heroSkins [3].name.Remove (0, 10))] = '1';
			skinPay = new string (c);
			PlayerPrefs.SetInt ("gemsKey", gems);
			PlayerPrefs.SetString ("skinPay", skinPay);
			PlayerPrefs.SetInt ("skinChange", System.Convert.ToInt16 (heroSkins [3].name.Remove (0, 10)));
			gemsText.transform.parent.GetComponent<Animator> ().SetTrigger ("comp");
			UpdateSkin ();
			hero.GetComponent<SpriteRenderer> ().sprite = heroSkins [3];
			// bbHead's renderer is enabled only for the sprite named HeroSkins_38 and disabled for
			// every other purchase.
			if (hero.GetComponent<SpriteRenderer> ().sprite.name != "HeroSkins_38") {
				bbHead.GetComponent<SpriteRenderer> ().enabled = false;
			} else {
				bbHead.GetComponent<SpriteRenderer> ().enabled = true;
			}
		} else if (skinPay [System.Convert.ToInt16 (heroSkins [3].name.Remove (0, 10))] != '1') {
			scrollBar.GetComponent<AudioSource> ().PlayOneShot (payOffAudio);
		}
	}
    /// <summary>
    /// Buying needs a still scroller with no button target, so heroSkins[3] is the skin the player
    /// sees in the centre.
    /// </summary>
    public void ScrollButtonCenterClick() {
        // The snap after stopping can still be easing in when velocity is already 0; only
        // scrollSpeed and targeting are checked.
        if (scrollSpeed == 0 && !scrollBarTargeting) {
            SkinPay();
        }
    }
    /// <summary>
    /// The four side buttons target two or four units (one or two slots) from the current position;
    /// positive targets move the scroller right.
    /// </summary>
    public void OnClickScrolleButton0()
    {
        if (!toMenuAnim && !toGameAnim)
        {
            scrollBarTargeting = true;
            targetBar = scrollBar.transform.position.x;
            scrollSpeed = 0;
            // +4 is two slots.
            targetScale = +4;
        }
    }
    /// <summary>
    /// +2 is one slot.
    /// </summary>
    public void OnClickScrolleButton1()
    {
        if (!toMenuAnim && !toGameAnim)
        {
            scrollBarTargeting = true;
            targetBar = scrollBar.transform.position.x;
            scrollSpeed = 0;
            targetScale = +2;
        }

    }
    /// <summary>
    /// -2 is one slot the other way.
    /// </summary>
    public void OnClickScrolleButton3()
    {
        if (!toMenuAnim && !toGameAnim)
        {
            scrollBarTargeting = true;
            targetBar = scrollBar.transform.position.x;
            scrollSpeed = 0;
            targetScale = -2;
        }

    }
    /// <summary>
    /// -4 is two slots the other way.
    /// </summary>
    public void OnClickScrolleButton4()
    {
        if (!toMenuAnim && !toGameAnim)
        {
            scrollBarTargeting = true;
            targetBar = scrollBar.transform.position.x;
            scrollSpeed = 0;
            targetScale = -4;
        }
    }

    //Click
    public void OnClickPlay()
    {
        // Starts a game only from the settled menu view with no transition running.
        if (!toGameAnim && !toMenuAnim && cam.GetComponent<Camera>().orthographicSize == 10)
        {
            // A fresh interstitial loads at the start of each game so it may be ready when play
            // ends.
            if (PlayerPrefs.GetInt("adsKey") != 321123)
            {
                RequestInterstitial();
            }
            scrollBarTargeting = false;
            scrollSpeed = 0;
            targetScale = 0;
            targetBar = 0;
            toGameAnim = true;
            toMenuAnim = false;
            move = -1;
            // The score bar's collapse animation runs only when there is a previous score to
            // clear.
            if (score != 0)
            {
                scoreText.GetComponent<Animator>().SetTrigger("comp");
            }
            score = 0;
            scoreText.text = string.Empty + score;
            crown.SetBool("anim", false);
            scoreText.GetComponent<AudioSource>().PlayOneShot(playAudio);
            // Loads a rewarded video only when none is ready, since the instance is shared.
            if (!rewardBasedVideo.IsLoaded()) {
                RequestRewardBasedVideo();
            }
        }
    }
    /// <summary>
    /// Keeps the score text current and eases the score bar width toward digit count minus one,
    /// moving both endpoints to ±width * 10.
    /// </summary>
    void ScoreBar ()
	{
		// The text is rewritten only when it changes.
		if (scoreText.text != score.ToString()) {
			scoreText.text = string.Empty + score;
		}
		// Compares against the digit count of score + 1, so the check already differs when the
		// next point would add a digit.
		if ((score + 1).ToString().Length - 1 != scoreCube.transform.localScale.x) {
			// Within 0.01 below or above the target width it eases by half per frame to settle.
			if ((scoreCube.transform.localScale.x > scoreText.text.Length - 1.01f && scoreCube.transform.localScale.x < scoreText.text.Length - 1) || (scoreCube.transform.localScale.x < scoreText.text.Length - 0.99f && scoreCube.transform.localScale.x > scoreText.text.Length - 1)) {
				scoreCube.transform.localScale = Vector3.Lerp (scoreCube.transform.localScale, new Vector3 (scoreText.text.Length - 1, 1f, 1f), 0.5f);
				scoreRight.transform.localPosition = new Vector2 (scoreCube.transform.localScale.x * 10, scoreRight.transform.localPosition.y);
				scoreLeft.transform.localPosition = new Vector2 (-scoreCube.transform.localScale.x * 10, scoreLeft.transform.localPosition.y);
			} else {
				// Otherwise the ease rate is the remaining growth / 10 + 0.05, clamped to [0.15,
				// 2]; a gap of 1 gives 0.15 and a gap of 5 gives 0.55. Shrinking counts as a gap
				// of 0, so it uses 0.15.
				scoreCube.transform.localScale = Vector3.Lerp (scoreCube.transform.localScale, new Vector3 (scoreText.text.Length - 1, 1f, 1f), Mathf.Clamp (Mathf.Clamp (scoreText.text.Length - 1 - scoreCube.transform.localScale.x, 0, 10) / 10 + 0.05f, 0.15f, 2));
				scoreRight.transform.localPosition = new Vector2 (scoreCube.transform.localScale.x * 10, scoreRight.transform.localPosition.y);
				scoreLeft.transform.localPosition = new Vector2 (-scoreCube.transform.localScale.x * 10, scoreLeft.transform.localPosition.y);
			}
		}
	}

	/// <summary>
	/// Resizes the best bar at once, with no easing: scale is digit count + 2, and the cube and
	/// right end are rebuilt from bestLeft as in StartGeneric.
	/// </summary>
	void BestScoreBar ()
	{
		if (bestText.text != best.ToString()) {
			bestText.text = string.Empty + best;
		}
		// Uses the digit count of best + 1, so 99 (where 100 has 3 digits) already differs from a
		// scale of 4.
		if ((best + 1).ToString().Length != bestCube.transform.localScale.x - 2) {
			// Rebuilt from the text length, so best 42 gives scale 4.
			bestCube.transform.localScale = new Vector3 (bestText.text.Length + 2, 1f, 1f);
			bestCube.transform.localPosition = new Vector2 (bestLeft.transform.localPosition.x + bestCube.rect.width/2 * bestCube.transform.localScale.x, bestCube.transform.localPosition.y);
			bestRight.transform.localPosition = new Vector2 (bestLeft.transform.localPosition.x + bestCube.rect.width * bestCube.transform.localScale.x, bestRight.transform.localPosition.y);
		}
	}

	/// <summary>
	/// Eases the gems bar toward digit count + 2 and keeps it anchored at gemsRight, growing to the
	/// left.
	/// </summary>
	void GemsScoreBar ()
	{
		if (gemsText.text != gems.ToString()) {
			gemsText.text = string.Empty + gems;
		}
		// Uses the digit count of gems + 1, like the best bar.
		if ((gems + 1).ToString().Length != gemsCube.transform.localScale.x - 2) {
			// Shrinking uses the graded rate (0.15 for small gaps), growing eases by half per
			// frame.
			if (gems.ToString ().Length < gemsCube.transform.localScale.x - 2) {
				gemsCube.transform.localScale = Vector3.Lerp (gemsCube.transform.localScale, new Vector3 (gemsText.text.Length + 2, 1f, 1f), Mathf.Clamp (Mathf.Clamp (gemsText.text.Length + 2 - gemsCube.transform.localScale.x, 0, 10) / 10 + 0.05f, 0.15f, 2)); 
			} else {
				gemsCube.transform.localScale = Vector3.Lerp (gemsCube.transform.localScale, new Vector3 (gemsText.text.Length + 2, 1f, 1f), 0.5f);
			}
			// The cube and left end are recomputed every pass, so the right edge stays fixed while
			// the width eases.
			gemsCube.transform.localPosition = new Vector2 (gemsRight.transform.localPosition.x - gemsCube.rect.width/2 * gemsCube.transform.localScale.x, gemsCube.transform.localPosition.y);
			gemsLeft.transform.localPosition = new Vector2 (gemsRight.transform.localPosition.x - gemsCube.rect.width * gemsCube.transform.localScale.x, gemsRight.transform.localPosition.y);

		}
	}

	/// <summary>
	/// Cycles audio mode 0 → 1 → 2 → 0, saves it and applies the same mute and music settings as
	/// StartGeneric.
	/// </summary>
	public void MenuButton2Click()
	{
		// Any other stored value stays unchanged, so none of the branches below runs for it.
		if (audioMode == 0) {
			audioMode = 1;
		} else if (audioMode == 1) {
			audioMode = 2;
		} else if (audioMode == 2) {
			audioMode = 0;
		}
		// Saved before applying, so the next Start restores the same mode.
		PlayerPrefs.SetInt ("audioKey", audioMode);
		if (audioMode == 0) {
			scrollBar.GetComponent<AudioSource> ().mute = false;
			coin.GetComponent<AudioSource> ().mute = false;
			scoreText.GetComponent<AudioSource> ().mute = false;
			GetComponent<AudioSource> ().mute = false;
			button1.transform.parent.GetComponent<AudioSource> ().mute = false;
			MusicRem.GetComponent<AudioSource> ().mute = false;
			MusicRem.GetComponent<AudioSource>().Play();
			buttonAudio.sprite = audioOn;
		} else if (audioMode == 1) {
			scrollBar.GetComponent<AudioSource> ().mute = false;
			coin.GetComponent<AudioSource> ().mute = false;
			scoreText.GetComponent<AudioSource> ().mute = false;
			GetComponent<AudioSource> ().mute = false;
			button1.transform.parent.GetComponent<AudioSource> ().mute = false;
			MusicRem.GetComponent<AudioSource> ().mute = true;
			MusicRem.GetComponent<AudioSource>().Stop();
			buttonAudio.sprite = audioSubOn;
		} else if (audioMode == 2) {
			scrollBar.GetComponent<AudioSource> ().mute = true;
			scoreText.GetComponent<AudioSource> ().mute = true;
			coin.GetComponent<AudioSource> ().mute = true;
			button1.transform.parent.GetComponent<AudioSource> ().mute = true;
			GetComponent<AudioSource> ().mute = true;
			MusicRem.GetComponent<AudioSource> ().mute = true;
			MusicRem.GetComponent<AudioSource>().Stop();
			buttonAudio.sprite = audioOff;
		}
	}

	public void MenuButton1Click()
	{
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.midavo.taptolap");

    }
	/// <summary>
	/// Starts sign-in, reports the saved best and opens the leaderboard; sign-in is asynchronous,
	/// so the report and UI depend on an earlier successful login.
	/// </summary>
	public void MenuButton3Click()
	{
		LogIn();
		OnAddScoreToLeaderBorad(PlayerPrefs.GetInt("bestKey"));
		OnShowLeaderBoard();
	}

	/// <summary>
	/// Opens the shop only when no transition runs, as ShopBackButton does for closing.
	/// </summary>
	public void MenuShopClick()
	{
		if (!inShop && !outShop && !toGameAnim && !toMenuAnim) {
			inShop = true;
			componentAnalitycs.LogScreen("Shop");
		}
	}

	/// <summary>
	/// Awards a gem when this object's trigger touches the active coin, but only after the coin's
	/// scale passes 0.2, so an animating coin cannot be taken.
	/// </summary>
	void OnTriggerStay2D(Collider2D coll){
		if (coll.tag == "CoinTag" && coinActiv) {
			// Clearing coinActiv right away stops the stay callback from paying again on later
			// physics steps.
			if (coin.transform.localScale.x > 0.2f) {
				gems++;
				gemsText.text = string.Empty + gems;
				coinActiv = false;
				PlayerPrefs.SetInt ("gemsKey", gems);
				coin.GetComponent<AudioSource> ().PlayOneShot (coinAudio);
				coin.GetComponent<Animator>().SetBool("Anim", false);
			}
		}
	}


	/// <summary>
	/// Tests whether the hero's angle, measured relative to the shape's rotation, falls inside a
	/// sector's angular span; a sector counts only from x scale 0.16 up.
	/// </summary>
	public bool HeroInSector (Transform sector)
	{
		float halfAngle = 0;
		float heroAngle = 0;
		bool hit = false;

		// Below scale 0.16 a sector never hits, which leaves room for growing and shrinking
		// sectors.
		if (sector.localScale.x >= 0.16f) {
			// Half-width in degrees from the sector's scale: about 9.08 at scale 0.16 and about
			// 44.82 at scale 1, since sin 1 ≈ 0.8415 and cos 1 ≈ 0.5403 give 45 - 0.18.
			halfAngle = 45f - (-57.0714f * Mathf.Sin (sector.localScale.x) - 7.13939f * Mathf.Cos (sector.localScale.x) + 52.0612f);//Измерения размеров(локального)  перекрытия стрелки с сектором
			// ReAngel maps the difference into [0, 360) when it lies between -360 and 0, so -30
			// becomes 330.
			heroAngle = ReAngel(heroPerant.eulerAngles.z - shape.eulerAngles.z);
			// Hit when heroAngle lies within halfAngle before or after the sector's angle, or for
			// a sector at 0 when heroAngle is within halfAngle below 360, covering the wrap.
			if (heroAngle > sector.localEulerAngles.z - halfAngle && heroAngle <= sector.localEulerAngles.z || heroAngle < sector.localEulerAngles.z + halfAngle && heroAngle > sector.localEulerAngles.z || sector.localEulerAngles.z == 0 && heroAngle > 360f - halfAngle && heroAngle < 360f) {
				hit = true;
			} else {
				hit = false;
			}
		}
		return hit;

	}

	/// <summary>
	/// Turns heroPerant 7.5% of the way toward the sector's world angle, crossing the 0/360 seam by
	/// the shorter side.
	/// </summary>
	public void AngelTarget (Transform sector)
	{
		// Sector angle plus shape rotation, reduced so it is no more than 360.
		float targetAngle = sector.localEulerAngles.z + shape.eulerAngles.z;
		while (targetAngle > 360) {
			targetAngle -= 360;
		}

		// Between 90 and 270 no seam crossing is possible, so it eases directly.
		if (targetAngle < 270 && targetAngle > 90) {
			heroPerant.eulerAngles = Vector3.Lerp (heroPerant.eulerAngles, new Vector3 (0, 0, targetAngle), 0.075f);
		} else {
			// From 350 toward 10 it aims at 370, so the first step goes 350 + 0.075 * 20 = 351.5
			// instead of backwards through 180.
			if (heroPerant.eulerAngles.z > 180 && targetAngle < 180) {
				heroPerant.eulerAngles = Vector3.Lerp (heroPerant.eulerAngles, new Vector3 (0, 0, 360 + targetAngle), 0.075f);
			} else if (heroPerant.eulerAngles.z < 180 && targetAngle > 180) {
				heroPerant.eulerAngles = Vector3.Lerp (heroPerant.eulerAngles, new Vector3 (0, 0, targetAngle - 360), 0.075f);
			} else {
				heroPerant.eulerAngles = Vector3.Lerp (heroPerant.eulerAngles, new Vector3 (0, 0, targetAngle), 0.075f);
			}
		}
		return;
	}

	/// <summary>
	/// Adds 360 to negative angles and leaves others alone; inputs of -360 or below stay negative.
	/// </summary>
	public float ReAngel (float angle)
	{
		if (angle < 0) {
			return 360 + angle;
		} else {
			return angle;
		}
	}

    #region Colors
    /// <summary>
    /// Parses "RRGGBB" hex, with an optional "#" or "0x" prefix, into an opaque colour; characters
    /// after the first six are ignored, so the alpha is always 255.
    /// </summary>
    public static Color Parse(string hexstring)
    {
        // "#" and "0x" are checked in turn, so "#0x" followed by hex digits also works.
        if (hexstring.StartsWith("#"))
        {
            hexstring = hexstring.Substring(1);
        }

        if (hexstring.StartsWith("0x"))
        {
            hexstring = hexstring.Substring(2);
        }


        // Each pair is one byte, so "#102030" gives 16, 32, 48; fewer than six characters or a
        // non-hex pair throws.
        byte r = byte.Parse(hexstring.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hexstring.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hexstring.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        // Color32 converts implicitly to Color, scaling each byte to 0..1.
        return new Color32(r, g, b, 255);
    }
    #endregion
}
