/*
 * Checks that Parse reads a hash colour with alpha and a 0x colour without.
 */
using UnityEngine;
using Xunit;

public class ColorTests
{
	[Fact]
	public void ParseReadsHashAndHexPrefixes()
	{
		Color pink = new Color(247 / 255f, 172 / 255f, 181 / 255f, 1);
		Assert.Equal(pink, Harmonic.Parse("#F7ACB5FF"));
		Assert.Equal(pink, Harmonic.Parse("0xF7ACB5"));
	}
}
