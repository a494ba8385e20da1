/*
 * Each test builds a fresh Game, which seeds the prefs file, captures console output and steps
 * frames. The test then acts through Harmonic handlers, keys or touches. It checks fields, the
 * scene, the saved prefs text or printed lines from ads, sign-in, analytics and purchases. Restart
 * rebuilds the scene over the same prefs file, so checks after it show what was persisted.
 */
using System;
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

// One test a job, each from the start of the game as the host builds it.
public class JobTests
{
	[Fact]
	public void StartRestoresTheSavedGameAndStartsTheServices()
	{
		using Game game = new Game("gemsKey=40\nbestKey=12\naudioKey=1\nskinChange=2\nskinPay=101" + new string('0', 36));
		// The skin digits run to 39, with 1 at skins 0 and 2, so the hero comes back as skin 2.
		Harmonic h = game.h;
		Assert.Equal((40, 12, 1), (h.gems, h.best, h.audioMode));
		Assert.Equal("HeroSkins_2", game.Hero);
		// The seven prices centre on skin 2, so owned skins 0 and 2 show empty while skins 1, 3, 4
		// and 5 cost 10 to 50.
		Assert.Equal(new[] { "535", "", "10", "", "30", "40", "50" }, game.Prices);
		// Start-up prints one line from each of ad loading, banner, sign-in, score report and
		// analytics.
		foreach (string line in new[] { "HandleAdLoaded", "Banner YOUR_BANNER_AD_UNIT_ID shown", "Login Sucess", "Update Score Success", "Analytics: session started", "Analytics: screen Menu" }) {
			Assert.Contains(line, game.Printed);
		}
	}

	[Fact]
	public void ARoundScoresPicksACoinEndsInASectorAndReturnsToTheMenu()
	{
		using Game game = new Game();
		Harmonic h = game.h;
		// A tap on the menu does not start play; only the tap after ToGame sets play.
		game.Key(KeyCode.W);
		Assert.False(h.play);
		game.ToGame();
		game.Key(KeyCode.W);
		Assert.True(h.play);
		// Dodge avoids sectors until one coin is picked and a lap scored.
		Assert.True(game.Dodge(() => h.gems == 1 && h.score > 0));
		// With no saved best, the first score becomes the best, and it and the gems are saved at
		// once.
		Assert.Equal(h.score, h.best);
		Assert.Contains("bestKey=" + h.best, game.Saved);
		Assert.Contains("gemsKey=1", game.Saved);
		h.OnShowLeaderBoard();
		Assert.Contains("local player " + h.best, game.Printed);

		// With no more taps the hero runs until it dies, and it dies inside a sector.
		Assert.True(game.RunUntil(() => h.dieMode));
		Assert.Contains(h.sectors, s => h.HeroInSector(s.transform));
		int score = h.score;
		game.Key(KeyCode.W);
		Assert.True(h.dieMode);
		Assert.Equal(score, h.score);
		Assert.True(game.RunUntil(() => !h.play));
		Assert.True(game.RunUntil(() => !h.dieMode && !h.toMenuAnim));
		Assert.Equal(Harmonic.Parse("#E3B1FAFF"), Camera.main.backgroundColor);
	}

	[Fact]
	public void TheCarouselMovesAndPutsAnOwnedCentreSkinOnTheHero()
	{
		using Game game = new Game("skinPay=11");
		Harmonic h = game.h;
		// heroSkins[3] is the centre slot, and arrow keys and a leftward swipe each shift the
		// carousel.
		game.Key(KeyCode.RightArrow);
		game.Frames(100);
		Assert.Equal("HeroSkins_34", h.heroSkins[3].name);
		game.Key(KeyCode.LeftArrow);
		game.Frames(100);
		Assert.Equal("HeroSkins_38", h.heroSkins[3].name);
		game.Touch(TouchPhase.Began, 600, 1400);
		game.Touch(TouchPhase.Moved, 580, 1400);
		game.Touch(TouchPhase.Moved, 540, 1400);
		game.Touch(TouchPhase.Ended, 540, 1400);
		game.Frames(100);
		Assert.Equal("HeroSkins_2", h.heroSkins[3].name);
		foreach ((Action click, int skin) in new (Action, int)[] { (h.OnClickScrolleButton4, 4), (h.OnClickScrolleButton0, 2), (h.OnClickScrolleButton1, 1), (h.OnClickScrolleButton3, 2) }) {
			click();
			game.Frames(60);
			Assert.Equal("HeroSkins_" + skin, h.heroSkins[3].name);
		}
		// Under skinPay=11 only skins 0 and 1 are owned, so centring unowned skin 2 leaves skin 1
		// on the hero, and that choice survives a restart.
		Assert.Equal("HeroSkins_1", game.Hero);
		Assert.DoesNotContain("Exception", game.Printed);
		game.Restart();
		Assert.Equal("HeroSkins_1", game.Hero);
	}

	[Fact]
	public void TheCentreSkinIsBoughtWithEnoughGemsOnly()
	{
		using Game game = new Game("gemsKey=25");
		// Both passes assert the same state, because the second click centres skin 2, which 15
		// gems cannot buy.
		Harmonic h = game.h;
		// skin 1 costs 10 gems and is bought; skin 2 costs 20 and is not
		for (int skin = 1; skin <= 2; skin++) {
			h.OnClickScrolleButton3();
			game.Frames(60);
			h.ScrollButtonCenterClick();
			Assert.Equal(15, h.gems);
			Assert.Equal("HeroSkins_1", game.Hero);
			Assert.Contains("skinPay=11" + new string('0', 37), game.Saved);
		}
	}

	[Fact]
	public void TheSoundButtonCyclesOnEffectsOffAndIsRemembered()
	{
		using Game game = new Game();
		(int, bool, bool, string) Sound() => (game.h.audioMode, game.h.MusicRem.GetComponent<AudioSource>().mute, game.h.GetComponent<AudioSource>().mute, game.h.buttonAudio.sprite.name);
		// The tuple is mode, music mute, own source mute and sprite; mode 1 mutes music only, mode
		// 2 both, and after 2 it wraps to 0.
		Assert.Equal((0, false, false, "audioOn"), Sound());
		game.h.MenuButton2Click();
		Assert.Equal((1, true, false, "audioSubOn"), Sound());
		game.h.MenuButton2Click();
		Assert.Equal((2, true, true, "audioOff"), Sound());
		game.Restart();
		Assert.Equal((2, true, true, "audioOff"), Sound());
		game.h.MenuButton2Click();
		Assert.Equal((0, false, false, "audioOn"), Sound());
	}

	[Fact]
	public void TheRateButtonOpensTheStore()
	{
		using Game game = new Game();
		game.h.MenuButton1Click();
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", game.Printed);
	}

	[Fact]
	public void TheLeaderboardButtonSignsInReportsAndShowsTheBoard()
	{
		using Game game = new Game("bestKey=12");
		// Logging out first makes the button sign in before it reports the saved best.
		game.h.OnLogOut();
		Assert.False(Social.localUser.authenticated);
		game.h.MenuButton3Click();
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: local player 12", game.Printed);
	}

	[Fact]
	public void TheShopOpensAndCloses()
	{
		using Game game = new Game();
		Harmonic h = game.h;
		// Opening scales the back button to 1 and slides the curtain's parent to x 0; closing
		// undoes both, back to 12.
		h.MenuShopClick();
		Assert.True(game.RunUntil(() => !h.inShop));
		Assert.Equal((1f, 0f), (h.shopBack.transform.localScale.x, h.curtainAnim.transform.parent.position.x));
		Assert.Contains("Analytics: screen Shop", game.Printed);
		h.ShopBackButton();
		Assert.True(game.RunUntil(() => !h.outShop));
		Assert.Equal(0, h.shopBack.transform.localScale.x);
		Assert.Equal(12, h.curtainAnim.transform.parent.position.x, 3);
	}

	[Fact]
	public void AGemPackAddsGemsAndRemovesAdsOnlyWhenPaid()
	{
		using Game game = new Game();
		Harmonic h = game.h;
		h.AddGems1();
		Assert.Equal(0, h.gems);
		Assert.Contains("Purchase failed: not paid", game.Printed);
		// The paid flag is static, so the finally clears it for later tests even if the purchase
		// throws.
		OpenIAB.paidForTests = true;
		try {
			h.AddGems2();
		} finally {
			OpenIAB.paidForTests = false;
		}
		// Only the paid pack adds gems, and its ad removal persists, so no banner is shown after
		// restart.
		Assert.Equal(1500, h.gems);
		Assert.Contains("Consume purchase succeded: purchase of coint_1500", game.Printed);
		Assert.Contains("Consume purchase failed", game.Printed);
		Assert.Contains("Banner YOUR_BANNER_AD_UNIT_ID removed", game.Printed);
		game.Restart();
		Assert.Equal(1500, game.h.gems);
		Assert.Contains("Banner YOUR_BANNER_AD_UNIT_ID removed", game.Printed);
		Assert.DoesNotContain("shown", game.Printed);
	}

	[Fact]
	public void TheRewardVideoAddsFifteenGemsOnce()
	{
		using Game game = new Game();
		game.h.BottonADSClick();
		game.Frames(1);
		Assert.Equal(15, game.h.gems);
		Assert.Contains("gemsKey=15", game.Saved);
		game.h.BottonADSClick();
		game.Frames(1);
		Assert.Equal(15, game.h.gems);
	}

	[Fact]
	public void BannerAndInterstitialsShowOnlyWhileAdsAreNotRemoved()
	{
		// Each pass plays eight one-tap rounds, first with ads and then with the saved removal
		// value.
		foreach (bool removed in new[] { false, true }) {
			using Game game = new Game(removed ? "adsKey=321123" : "");
			for (int round = 0; round < 8; round++) {
				game.Round();
			}
			Assert.Equal(!removed, game.Printed.Contains("Banner YOUR_BANNER_AD_UNIT_ID shown"));
			Assert.Equal(!removed, game.Printed.Contains("HandleInterstitialOpened"));
			// each Play replaces the interstitial, and none is loaded while ads are removed
			int Count(string text) => game.Printed.Split(text).Length - 1;
			// Splitting gives one piece more than the count; with ads on, exactly one loaded
			// interstitial remains unremoved.
			Assert.Equal(removed ? 0 : 1, Count("HandleInterstitialLoaded") - Count("Interstitial YOUR_INTERSTITIAL_AD_UNIT_ID removed"));
		}
	}

	[Fact]
	public void QuitEndsTheAnalyticsSession()
	{
		using Game game = new Game();
		PlayerLoop.Quit();
		Assert.Contains("Analytics: session stopped", game.Printed);
	}
}
