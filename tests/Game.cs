using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The real Harmonic in the scene that the host builds, with its own prefs file, played as a player would.
public sealed class Game : IDisposable
{
	static readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	readonly string prefs = Path.GetTempFileName();
	public Harmonic h;

	public Game(string saved = "")
	{
		File.WriteAllText(prefs, saved);
		Console.SetOut(output);
		UnityEngine.Random.InitState(7);
		Start();
	}

	public string Printed => output.ToString();
	public string Saved => File.ReadAllText(prefs);

	public void Start()
	{
		h = Scene.Build(prefs);
		Frames(1);
	}

	public void Restart()
	{
		PlayerLoop.Quit();
		output.GetStringBuilder().Clear();
		Start();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++) {
			PlayerLoop.Frame();
		}
	}

	public bool RunUntil(Func<bool> done, int most = 3000)
	{
		for (int i = 0; i < most && !done(); i++) {
			PlayerLoop.Frame();
		}
		return done();
	}

	public void Key(KeyCode key)
	{
		Input.Feed(key, true);
		PlayerLoop.Frame();
	}

	public void Touch(TouchPhase phase, float x, float y)
	{
		Input.Feed(new Touch { phase = phase, position = new Vector2(x, y) });
		PlayerLoop.Frame();
	}

	public string Hero => h.hero.GetComponent<SpriteRenderer>().sprite.name;
	public string[] Prices => h.scrollElement.Select(e => e.GetChild(1).GetComponent<TextMesh>().text).ToArray();

	public void ToGame()
	{
		h.OnClickPlay();
		Assert.True(RunUntil(() => Camera.main.orthographicSize == 5 && !h.toGameAnim));
	}

	// a round with one tap: the hero runs into the first sector, falls, and the menu comes back
	public void Round()
	{
		ToGame();
		Key(KeyCode.W);
		Assert.True(RunUntil(() => h.dieMode));
		Assert.True(RunUntil(() => !h.dieMode && !h.toMenuAnim));
	}

	public float HeroAngle => Delta(h.heroPerant.eulerAngles.z - h.shape.eulerAngles.z);

	// taps as a player does: reverses the hero when it heads into a sector that has grown or is about to
	public bool Dodge(Func<bool> done, int most = 5000)
	{
		float last = HeroAngle;
		int wait = 0;
		for (int i = 0; i < most && !done() && !h.dieMode; i++) {
			float now = HeroAngle;
			float ahead = now + 40 * Math.Sign(Delta(now - last));
			last = now;
			bool danger = Enumerable.Range(0, 4).Any(s => (h.sectors[s].transform.localScale.x > 0 || h.warnSectors[s].GetComponent<SpriteRenderer>().color.a > 0.9f)
				&& Math.Abs(Delta(ahead - 90 * s)) < 50 && Math.Abs(Delta(ahead - 90 * s)) < Math.Abs(Delta(now - 90 * s)));
			if (--wait < 0 && danger) {
				Key(KeyCode.W);
				wait = 20;
			} else {
				PlayerLoop.Frame();
			}
		}
		return done();
	}

	public static float Delta(float degrees) => ((degrees % 360) + 540) % 360 - 180;

	public void Dispose()
	{
		PlayerLoop.Quit();
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
