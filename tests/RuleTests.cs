/*
 * Pins rules by setting fields directly: how saved skin digits fit the skin count, when a sector
 * hits the hero, and when a lap scores.
 */
using System;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, where a fault would hide.
public class RuleTests
{
	[Fact]
	public void SavedOwnedSkinsShorterOrLongerThanTheSkinsAreFittedToThem()
	{
		// Skin 1 is owned and missing digits read as unowned, so centre skin 0 shows price 0.
		using (Game game = new Game("skinPay=01")) {
			Assert.Equal(new[] { "495", "515", "535", "0", "", "20", "30" }, game.Prices);
		}
		// The 45 ones are cut to the 39 skins when saved again.
		using (Game game = new Game("skinPay=" + new string('1', 45))) {
			Assert.All(game.Prices, price => Assert.Equal("", price));
			Assert.Contains("skinPay=" + new string('1', 39) + Environment.NewLine, game.Saved);
		}
	}

	[Fact]
	public void ASectorHitsTheHeroOnlyOnceGrownAndAcrossItsAngle()
	{
		using Game game = new Game();
		Harmonic h = game.h;
		Transform sector = h.sectors[0].transform;
		// Sector 0 hits at 350, 0 and 40 but not at 50 or 310, nor when shrunk; sector 1 sits 90
		// further on.
		h.heroPerant.eulerAngles = new Vector3(0, 0, 350);
		sector.localScale = new Vector3(0.1f, 1, 1);
		Assert.False(h.HeroInSector(sector));
		sector.localScale = Vector3.one;
		foreach ((float angle, bool hit) in new[] { (350f, true), (0f, true), (40f, true), (50f, false), (310f, false), (180f, false) }) {
			h.heroPerant.eulerAngles = new Vector3(0, 0, angle);
			Assert.Equal(hit, h.HeroInSector(sector));
		}
		h.sectors[1].transform.localScale = Vector3.one;
		h.heroPerant.eulerAngles = new Vector3(0, 0, 130);
		Assert.True(h.HeroInSector(h.sectors[1].transform));
	}

	[Fact]
	public void ALapIsScoredWhenTheHeroHasSweptAFullCircleEitherWay()
	{
		using Game game = new Game();
		Harmonic h = game.h;
		game.ToGame();
		game.Key(KeyCode.W);
		float swept = 0, most = 0, least = 0, last = h.heroPerant.eulerAngles.z;
		for (int frame = 1; h.score == 0 && frame < 300; frame++) {
			// The reversal at frame 60 makes the swept span, not the net sweep, reach a full
			// circle.
			if (frame == 60) {
				Input.Feed(KeyCode.W, true);
			}
			game.Frames(1);
			swept += Game.Delta(h.heroPerant.eulerAngles.z - last);
			last = h.heroPerant.eulerAngles.z;
			most = Math.Max(most, swept);
			least = Math.Min(least, swept);
		}
		Assert.Equal(1, h.score);
		// scored within two frames' travel of a full circle
		Assert.InRange(most - least, 360, 367.2f);
	}
}
