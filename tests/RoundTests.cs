/*
 * Plays rounds from the menu, mostly through PlayQuiet, which stops the spawner so each test
 * places its own pooled cars with Car, parked ones made kinematic. Time moves only through "wait"
 * and the other commands, so positions and counts are checked at fixed moments against speeds,
 * cooldowns and timers. Purchases and unlocks are set straight in PlayerPrefs before Play, and
 * Speed reads a car's private speed by reflection. DefenderTests builds the levels with the
 * defender flag and checks when that round ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
	static Transform Tank => Find("Player").transform;

	static RoadController Road => Find("Road").GetComponent<RoadController>();

	[Fact]
	public void TankDrivesAtTheBoughtSpeedAndSlowsWhenLetGo()
	{
		PlayerPrefs.SetFloat("XP", 15);
		Do("click Upgrades", "click Tank Turn Speed/Button", "click Tank Laser Sight/Button", "click Play", "wait 0.1");
		Assert.NotNull(Find("Player/Laser Sight"));

		Do("hold Right 1");
		// One second held at the bought step of 4 speed is expected to bring x to 4, to three
		// decimals.
		Assert.Equal(4, Tank.position.x, 3);
		Do("wait 0.5");
		Assert.True(Tank.GetComponent<Rigidbody2D>().velocity.magnitude < 0.01f);
		float x = Tank.position.x;
		Do("key LeftArrow 0.5");
		// Half a second of LeftArrow at the same speed moves it back 4 × 0.5 = 2.
		Assert.Equal(x - 2, Tank.position.x, 3);
	}

	[Fact]
	public void TrafficComesFromThePoolDrivesDownAndGoesBack()
	{
		Do("click Play", "wait 3");
		Assert.Contains(Engine.scene, g => g.tag == "Car" && g.activeInHierarchy && g.transform.parent == Traffic.transform && g.transform.position.y < 11.75f);

		Traffic.StopAllCoroutines();
		// A car placed far below the road, at y -12.5, is expected to be sent back to the pool,
		// seen as inactive.
		Vehicle_AI leaving = Car(-4.5f, -12.5f);
		Do("wait 0.5");
		Assert.False(leaving.gameObject.activeSelf);
	}

	[Fact]
	public void CarsBrakeBehindASlowerCar()
	{
		PlayerPrefs.SetFloat("XP", 0);
		PlayQuiet();
		// The parked car sits 7 units ahead in the same lane as behind; alone drives the other
		// lane, so only behind should lose speed.
		Car(4.5f, 0, parked: true);
		Vehicle_AI behind = Car(4.5f, 7);
		Vehicle_AI alone = Car(-4.5f, 7);
		float before = Speed(behind), aloneBefore = Speed(alone);
		Do("wait 1");
		Assert.True(Speed(behind) < before);
		Assert.Equal(aloneBefore, Speed(alone));
	}

	[Fact]
	public void FrozenTrafficStandsStillForFiveSeconds()
	{
		PlayQuiet();
		Vehicle_AI car = Car(-4.5f, 8);
		Do("wait 0.5");
		Traffic.StartCoroutine(Traffic.FreezeTraffic());
		// y is taken after the freeze starts; the car must hold it through 4.9 s and be moving
		// again by 5.1 s.
		float y = car.transform.position.y;
		Do("wait 4.9");
		Assert.Equal(y, car.transform.position.y);
		Do("wait 0.2");
		Assert.True(car.transform.position.y < y);
	}

	[Fact]
	public void RocketsFireAtTheBoughtAmountAndRateThenCoolDown()
	{
		// A stored step of 3 gives three rockets, one every 0.5 s, all gone two seconds later with
		// the button disabled and 8.1 left on its cooldown.
		PlayerPrefs.SetFloat("Rocket AmountStep", 3);
		PlayQuiet();
		Button button = Find("Controls/Rocket").GetComponent<Button>();
		Do("click Rocket");
		Assert.Equal(1, Count("Rocket(Clone)"));
		Do("wait 0.5");
		Assert.Equal(2, Count("Rocket(Clone)"));
		Do("wait 0.5");
		Assert.Equal(3, Count("Rocket(Clone)"));
		Do("wait 2");
		Assert.Equal(0, Count("Rocket(Clone)"));
		Assert.False(button.interactable);
		Assert.Equal("8.1", Shown("Controls/Rocket/Text"));

		// After another 8.2 s the cooldown is over and the button shows its name again.
		Do("wait 8.2");
		Assert.True(button.interactable);
		Assert.Equal("Rocket", Shown("Controls/Rocket/Text"));
	}

	[Fact]
	public void ARocketThatMeetsACarWrecksItAndScores()
	{
		PlayQuiet();
		// The car stands in the rocket's path straight above the tank's x of 0.
		Vehicle_AI car = Car(0, 6);
		Do("click Rocket", "wait 1");
		Assert.Equal("Wreck", car.tag);
		Assert.Equal(1, Game.score);
		Assert.Equal(0, Count("Rocket(Clone)"));

		// Back in the pool in the middle of a hit, the car takes hits again once reused.
		car.Hit(0, 0, 0, 0, 1);
		// Disabling and re-enabling the car between two hits stands in for its return to the pool
		// and reuse.
		car.gameObject.SetActive(false);
		car.gameObject.SetActive(true);
		car.Hit(0, 0, 0, 0, 1);
		Do("wait 0.1");
		Assert.Equal("Wreck", car.tag);
	}

	[Fact]
	public void UnlockedWeaponsShowAndFire()
	{
		// Each weapon is unlocked by its "<name> LockedStep" key, and level 0 is reloaded so the
		// menu picks them up.
		foreach (string weapon in new[] { "Mine", "Flame", "Neutron" })
			PlayerPrefs.SetFloat(weapon + " LockedStep", 1);
		Engine.LoadLevel(0);
		PlayQuiet();

		Vehicle_AI overMine = Car(0, -3.2f, parked: true);
		// The parked car stays over the mine: still a Car at 2.9 s, a Wreck by 3.2 s.
		Do("click Mine", "wait 2.9");
		Assert.Equal("Car", overMine.tag);
		Do("wait 0.3");
		Assert.Equal("Wreck", overMine.tag);
		Assert.Equal(0, Count("Mine(Clone)"));

		Do("click Flame", "wait 0.6");
		Assert.Equal(3, Count("Flame(Clone)"));
		Do("wait 1.5");
		Assert.Equal(0, Count("Flame(Clone)"));

		// This car is in the other lane, out of the tank's line, yet the Neutron should still
		// wreck it; the score of 2 counts it and the mine's wreck.
		Vehicle_AI aside = Car(4.5f, 0, parked: true);
		Do("click Neutron", "wait 0.5");
		Assert.Equal("Wreck", aside.tag);
		Assert.Equal(2, Game.score);
	}

	[Fact]
	public void ACarThatMeetsTheTankIsWreckedAndSlowsTheRoad()
	{
		PlayQuiet();
		Vehicle_AI car = Car(0, -3);
		// Frames run one by one, up to 50, until the road's speed first leaves -3, so the slowed
		// value is read before it recovers.
		for (int i = 0; i < 50 && Road.RoadSpeed == -3; i++)
			Engine.Frame();
		Assert.InRange(Road.RoadSpeed, -2.45f, -2.25f);
		Do("wait 0.3");
		Assert.Equal("Wreck", car.tag);
		Assert.Equal(1, Game.score);
		Do("wait 1");
		Assert.Equal(-3, Road.RoadSpeed);
	}

	[Fact]
	public void RoadMovesAtItsSpeedAndRecyclesSegments()
	{
		PlayQuiet();
		float y = Road.transform.position.y;
		Do("wait 1");
		// At a RoadSpeed of -3 the road drops 3 units in one second.
		Assert.Equal(y - 3, Road.transform.position.y, 3);

		// One 0.02 s step at -3 takes the road from -26.69 to -26.75; road1 is then expected at
		// 64.85 and road2 30.5 above the road.
		Road.transform.position = new Vector2(0, -26.69f);
		Do("wait 0.02");
		Assert.Equal(64.85f, Road.road1.transform.position.y, 3);
		Assert.Equal(-26.75f + 30.5f, Road.road2.transform.position.y, 3);
	}

	[Fact]
	public void HudFollowsTheScore()
	{
		PlayQuiet();
		Game.AddScore(2);
		Do("wait 0.12");
		Assert.Equal("2", Shown("HUD/Score"));
	}

	[Fact]
	public void TimeAttackEndsOnGameOverWithBestScoreAndXP()
	{
		PlayerPrefs.SetFloat("XP", 40);
		PlayQuiet();
		// powerUps[1] is dropped onto the tank and must be picked up, so it goes inactive.
		GameObject powerUp = Find("Power Ups").GetComponent<PowerUp_Controller>().powerUps[1];
		powerUp.transform.position = Tank.position;
		powerUp.SetActive(true);
		Game.AddScore(120);
		Do("wait 0.1");
		Assert.False(powerUp.activeSelf);

		Do("wait 61.2");
		Assert.Null(Find("HUD"));
		Assert.Null(Find("Player/Turret"));
		Assert.Equal("120", Shown("Game Over/Best Score/Value"));
		// Bonus XP of 5 on a score of 120, added to the 40 stored, gives 40 + 120 + 5 = 165, which
		// is also saved.
		Assert.Equal("5", Shown("Game Over/Bonus XP/Value"));
		Assert.Equal("165", Shown("Game Over/Total XP/Value"));
		Assert.Equal(165, PlayerPrefs.GetFloat("XP"));

		Do("click Game Over/Restart", "wait 0.02");
		Assert.Equal("60", Shown("HUD/Counter"));
	}

	[Fact]
	public void PauseHoldsTheRoundUntilResumed()
	{
		PlayQuiet();
		Do("click Pause", "wait 2");
		Assert.Equal(0, AudioListener.volume);
		// While paused the counter stays at 60 and the sound is muted.
		Assert.Equal("60", Shown("HUD/Counter"));
		Do("click Resume", "wait 1.1");
		Assert.Equal("59", Shown("HUD/Counter"));
		Assert.Equal(1, AudioListener.volume);

		PlayerPrefs.SetString("SOUND", "OFF");
		// With SOUND stored as "OFF", resuming leaves the volume at 0.
		Do("click Pause", "click Resume");
		Assert.Equal(0, AudioListener.volume);

		PlayerPrefs.SetString("SOUND", "ON");
		Do("click Pause", "click Pause Menu/Restart", "wait 0.02");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, Time.timeScale);

		// Leaving to the menu from pause must load level 0 and set timeScale back to 1.
		Do("click Pause", "click Pause Menu/Menu");
		Assert.Equal(0, Engine.level);
		Assert.Equal(1, Time.timeScale);
	}
}

public class DefenderTests : GameTest
{
	public DefenderTests() : base(defender: true) { }

	[Fact]
	public void TheFourthCarPastTheTankEndsTheRound()
	{
		PlayQuiet();
		// Three cars are sent past the tank in the right lane; the counter reads 0 and the round
		// is not over yet.
		for (int pass = 0; pass < 3; pass++) {
			Car(4.5f, -6.5f);
			Do("wait 0.3");
		}
		Assert.Equal("0", Shown("HUD/Counter"));
		Assert.False(Game.gameOver);

		// The fourth such car must bring up the Game Over screen within 2.5 s.
		Car(4.5f, -6.5f);
		Do("wait 2.5");
		Assert.NotNull(Find("Game Over"));
	}
}
