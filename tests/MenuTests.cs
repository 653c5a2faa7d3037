/*
 * Exercises the start menu through the text commands of the GameTest base, which clears
 * PlayerPrefs and loads level 0 before every test. Each test clicks or presses keys, then checks
 * the scene, AudioListener.volume, Engine state and PlayerPrefs. Settings and purchases are
 * checked twice: once on screen, and again after reloading level 0 and running a frame, which
 * shows that the menu reads them back from PlayerPrefs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void SoundIconMutesAndANewLoadStartsMuted()
	{
		Do("click Sound On");
		Assert.Equal(0, AudioListener.volume);
		Assert.Null(Find("Sound On"));
		Assert.Equal("OFF", PlayerPrefs.GetString("SOUND", ""));

		// Volume is forced back to 1 before the reload, so the 0 read after it can only come from
		// the stored "OFF".
		AudioListener.volume = 1;
		Engine.LoadLevel(0);
		Engine.Frame();
		Assert.Equal(0, AudioListener.volume);

		Do("click Sound Off");
		Assert.Equal(1, AudioListener.volume);
		Assert.NotNull(Find("Sound On"));
		Assert.Null(Find("Sound Off"));
		Assert.Equal("ON", PlayerPrefs.GetString("SOUND", ""));
	}

	[Fact]
	public void PlayLoadsTheRound()
	{
		Do("click Play", "wait 2.5");
		Assert.Equal(1, Engine.level);
		Assert.Equal("58", Shown("HUD/Counter"));
		Assert.Contains(Engine.scene, g => g.tag == "Car" && g.activeInHierarchy);
	}

	[Fact]
	public void WebOpensTheSceneLink()
	{
		// The Web button's effect shows only as a line on Console.Out; the writer is restored in
		// finally so a failing click cannot leave later tests printing into this StringWriter.
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try {
			Do("click Web");
		} finally {
			Console.SetOut(console);
		}
		Assert.Equal("open https://example.com/tank-road", printed.ToString().Trim());
	}

	[Fact]
	public void EscapeClosesAnOpenUpgradeMenuElseQuits()
	{
		// With the upgrade menu open, the first Escape only closes it; the second, with nothing
		// open, sets Engine.quit.
		Do("click Upgrades", "key Escape 0.2");
		Assert.Null(Find("Upgrade Controller/Upgrades"));
		Assert.False(Engine.quit);

		Do("key Escape 0.02");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void UpgradeMenuShowsOneTabAtATime()
	{
		PlayerPrefs.SetFloat("XP", 12);
		Do("click Upgrades");
		Assert.Equal("12", Shown("Total XP/Value"));
		Assert.Contains("Upgrade Controller/Upgrades: Open=True", Engine.Screen());
		Assert.NotNull(Find("Tank Page"));
		Assert.Null(Find("Rocket Page"));

		Do("click Rocket");
		Assert.NotNull(Find("Rocket Page"));
		Assert.Null(Find("Tank Page"));
		// The tab not shown is drawn at alpha 100/255 and the chosen one at full alpha.
		Assert.Equal(100 / 255f, Find("Tank").GetComponent<Image>().color.a);
		Assert.Equal(1, Find("Rocket").GetComponent<Image>().color.a);

		Do("click Close");
		Assert.Null(Find("Upgrade Controller/Upgrades"));
	}

	[Fact]
	public void BuyingSpendsTheCostRaisesStepAndCostAndKeepsThem()
	{
		PlayerPrefs.SetFloat("XP", 15);
		Do("click Upgrades", "click Tank Turn Speed/Button");
		// 15 XP less a first cost of 5 leaves 10, and the next cost shown rises to 10xp with the
		// step at 4 speed.
		Assert.Equal(10, PlayerPrefs.GetFloat("XP"));
		Assert.Equal("10xp", Shown("Tank Turn Speed/Cost"));
		Assert.Equal("4 speed", Shown("Tank Turn Speed/Step/Text"));

		Do("click Tank Laser Sight/Button");
		// A row bought to its end loses its button and shows an empty cost.
		Assert.Null(Find("Tank Laser Sight/Button"));
		Assert.Equal("", Shown("Tank Laser Sight/Cost"));

		Do("click Tank Turn Speed/Button");
		Assert.Equal(0, PlayerPrefs.GetFloat("XP"));
		Assert.Equal("4 speed", Shown("Tank Turn Speed/Step/Text"));
		// With XP at 0 the step stays at 4 speed and the button refuses further clicks; Do returns
		// the engine's message for that.
		Assert.Equal("Tank Turn Speed/Button is not interactable", Do("click Tank Turn Speed/Button"));

		Engine.LoadLevel(0);
		Engine.Frame();
		Assert.Equal("10xp", Shown("Tank Turn Speed/Cost"));
		Assert.Equal("4 speed", Shown("Tank Turn Speed/Step/Text"));
		// Stored steps are keyed by the row name followed directly by "Step", with no space.
		Assert.Equal(1, PlayerPrefs.GetFloat("Tank Laser SightStep"));
	}

	[Fact]
	public void CostMultiplierAndUnlockRows()
	{
		PlayerPrefs.SetFloat("XP", 15);
		Do("click Upgrades", "click Rocket", "click Rocket Amount/Button");
		Assert.Equal("10xp", Shown("Rocket Amount/Cost"));

		Do("click Mine", "click Mine Locked/Button");
		// Buying the locked row removes it and brings up the Mine rows beneath it.
		Assert.Null(Find("Mine Locked"));
		Assert.Equal("5xp", Shown("Mine Items/Mine Amount/Cost"));
		Assert.Equal("15 s", Shown("Mine CoolDown/Step/Text"));
	}
}
