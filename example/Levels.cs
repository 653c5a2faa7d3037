using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two levels, built in code as their scene files would build them: the objects under the
/// names the scripts look up, their inspector values and the button wiring. Art and sound are
/// blank, named placeholders.
/// </summary>
public static class Levels
{
	const int Vehicles = 8;

	public static void Register(bool defender)
	{
		Engine.RegisterLevel(0, Menu);
		Engine.RegisterLevel(1, () => Round(defender));
	}

	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static T With<T>(this GameObject go, Action<T> set = null) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject Hidden(this GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "") => Go(name, parent).With<Text>(t => t.text = text);

	static GameObject Clickable(string name, GameObject parent, Action click) =>
		Go(name, parent).With<Button>(b => b.onClick = click).gameObject;

	static BoxCollider2D Box(this GameObject go, float width, float height) => go.With<BoxCollider2D>(b => b.size = new Vector2(width, height));

	static Sprite[] Art(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();

	static AudioClip Sound(string name) => new AudioClip { name = name };

	/// <summary>Level 0: the menu with the sound icons, the web link and the upgrade shop.</summary>
	static void Menu()
	{
		UpgradeController upgrades = null;
		NavigationController navigation = Go("Navigation").With<NavigationController>();
		GameObject menu = navigation.navigationMenu = Go("Main Menu");
		Clickable("Play", menu, navigation.LoadGame);
		Clickable("Upgrades", menu, () => upgrades.ToggleUpgradeMenu(true));
		Clickable("Web", menu, () => navigation.LoadWeb("https://example.com/tank-road"));
		navigation.SoundOnSprite = Clickable("Sound On", null, navigation.ToggleSound);
		navigation.SoundOffSprite = Clickable("Sound Off", null, navigation.SoundOn);

		GameObject controller = Go("Upgrade Controller", tag: "UpgradeController");
		upgrades = controller.With<UpgradeController>();
		GameObject shop = navigation.upgradeMenu = Go("Upgrades", controller);
		shop.With<Animator>();
		Label("Value", Go("Total XP", shop));
		Clickable("Close", shop, () => upgrades.ToggleUpgradeMenu(false));
		var tabs = new List<GameObject>();
		foreach (string tabName in new[] { "Tank", "Rocket", "Mine", "Flame", "Neutron" }) {
			GameObject tab = null;
			tab = Clickable(tabName, shop, () => upgrades.ChangeTab(tab));
			tab.With<Image>();
			Go(tabName + " Page", tab);
			tabs.Add(tab);
		}
		upgrades.allUpgradeTabs = tabs.ToArray();
		upgrades.allUpgrades = tabs.Select(t => t.transform.GetChild(0).gameObject).ToArray();
		GameObject[] pages = upgrades.allUpgrades;

		Row(pages[0], "Tank Turn Speed", 5, 3, 6, "speed", costIncriment: 5);
		Row(pages[0], "Tank Laser Sight", 10, 0, 1, "sight");
		Row(pages[1], "Rocket Amount", 5, 1, 5, "rockets", costMultiplier: 2);
		Row(pages[1], "Rocket Rate", 5, -5, -1, "x 0.1 s", costIncriment: 5);
		Row(pages[1], "Rocket CoolDown", 5, -10, -3, "s", costIncriment: 5);
		GameObject mines = Locked(pages[2], "Mine Locked", 10);
		Row(mines, "Mine Amount", 5, 1, 3, "mines", costIncriment: 5);
		Row(mines, "Mine Rate", 5, -5, -1, "x 0.1 s", costIncriment: 5);
		Row(mines, "Mine CoolDown", 5, -15, -5, "s", costIncriment: 5);
		GameObject flames = Locked(pages[3], "Flame Locked", 15);
		Row(flames, "Flame Duration", 5, 3, 10, "bursts", costIncriment: 5);
		Row(flames, "Flame CoolDown", 5, -15, -5, "s", costIncriment: 5);
		Row(Locked(pages[4], "Neutron Locked", 20), "Neutron CoolDown", 10, -30, -10, "s", costMultiplier: 2);
	}

	static UpgradeSystem Row(GameObject page, string name, float cost, float initialStep, float maxStep, string suffix, float costIncriment = 0, float costMultiplier = 0)
	{
		GameObject row = Go(name, page);
		UpgradeSystem upgrade = row.With<UpgradeSystem>(u => {
			u.Cost = cost;
			u.costIncriment = costIncriment;
			u.costMultiplier = costMultiplier;
			u.initialStep = initialStep;
			u.stepIncriment = 1;
			u.maxStep = maxStep;
			u.sliderTextSuffix = suffix;
		});
		Label("Cost", row);
		Label("Text", Go("Step", row).With<Slider>().gameObject);
		Clickable("Button", row, upgrade.AttemptUpgradePurchase);
		return upgrade;
	}

	/// <summary>An unlock row, and the hidden group of rows that it gives way to.</summary>
	static GameObject Locked(GameObject page, string name, float cost)
	{
		UpgradeSystem unlock = Row(page, name, cost, 0, 1, "unlocked");
		unlock.unlockable = true;
		return unlock.LockedItem = Go(name.Replace("Locked", "Items"), page).Hidden();
	}

	/// <summary>Level 1: the round, a time-attack one or a defender one.</summary>
	static void Round(bool defender)
	{
		GameObject game = Go("Game Controller", tag: "GameController");
		ControllerOfGame controller = game.With<ControllerOfGame>();
		HudController hud = game.With<HudController>();
		GameModeController mode = Go("GameMode Controller", game).With<GameModeController>(m => {
			m.timeAttackMode = !defender;
			m.defenderMode = defender;
		});

		GameObject ui = controller.uiHud = Go("HUD");
		hud.scoreText = Label("Score", ui, "0");
		mode.counterText = Label("Counter", ui);

		WeaponController weapons = null;
		PlayerController player = null;
		GameObject controls = controller.uiControls = Go("Controls");
		Go("Left", controls).With<Button>(b => b.onPress = down => player.MoveLeft(down));
		Go("Right", controls).With<Button>(b => b.onPress = down => player.MoveRight(down));
		var fireButtons = new Dictionary<string, GameObject>();
		foreach (string weapon in new[] { "Rocket", "Mine", "Flame", "Neutron" }) {
			GameObject button = fireButtons[weapon] = Clickable(weapon, controls, () => weapons.FireWeapon(weapon));
			Label("Text", button, weapon);
			Go("Image", button).With<Image>();
			if (weapon != "Rocket")
				button.SetActive(false);
		}

		controller.pauseButton = Clickable("Pause", null, controller.Paused);
		GameObject pause = controller.pauseMenu = Go("Pause Menu").Hidden();
		Clickable("Resume", pause, controller.Resume);
		Clickable("Menu", pause, controller.Menu);
		Clickable("Restart", pause, controller.Restart);
		GameObject over = controller.gameOverMenu = Go("Game Over").Hidden();
		foreach (string line in new[] { "Score", "Best Score", "Round XP", "Bonus XP", "Total XP" })
			Label("Value", Go(line, over));
		Clickable("Menu", over, controller.Menu);
		Clickable("Restart", over, controller.Restart);

		GameObject upgrades = Go("Upgrade Controller", tag: "UpgradeController");
		upgrades.With<UpgradeController>();
		GameObject shop = Go("Upgrades", upgrades);
		shop.With<Animator>();
		Label("Value", Go("Total XP", shop));

		GameObject road = Go("Road", tag: "RoadController");
		RoadController roadController = road.With<RoadController>();
		roadController.road1 = Go("Road 1", road, 0, 0);
		roadController.road2 = Go("Road 2", road, 0, 30.5f);
		roadController.road3 = Go("Road 3", road, 0, 61f);
		GameObject powerUps = Go("Power Ups", road);
		powerUps.With<AudioSource>();
		powerUps.With<PowerUp_Controller>(p => {
			p.spawnPoints = new[] { Go("Power Up Spawn", null, 0, 12).transform };
			p.powerUps = new[] { 1f, 5f, 10f, 25f }.Select(value => {
				GameObject xp = Go("XP", powerUps, tag: "PowerUp");
				xp.Box(1, 1);
				xp.With<PowerUps>(u => u.value = value);
				return xp;
			}).ToArray();
		});
		Go("Overhead", road).With<OverheadSpawner>(o => {
			o.spawnPoints = new[] { Go("Overhead Spawn", null, 0, 16).transform };
			o.overheadObjects = Enumerable.Range(1, 3).Select(Bridge).ToArray();
		});
		Go("Background", null, 0, 0).With<RoadScroll>(r => r.scrollSpeed = -1);

		GameObject tank = Go("Player", null, 0, -6, "Player");
		player = tank.With<PlayerController>();
		tank.With<SpriteRenderer>(s => s.sprite = Art("tank")[0]);
		tank.With<AudioSource>();
		tank.With<Rigidbody2D>();
		tank.With<Animator>();
		tank.Box(1, 1.5f);
		GameObject turret = Go("Turret", tank, tag: "WeaponController");
		weapons = turret.With<WeaponController>(w => {
			w.rocket = Weapon("Rocket", 0.3f, 0.8f, s => { s.acceleration = 12; s.xAxisRnd = 0.2f; s.destroyAtCollision = true; });
			w.mine = Weapon("Mine", 2, 2, s => { s.useCountDown = true; s.countDownTimer = 3; });
			w.flame = Weapon("Flame", 1, 1.5f, s => { s.acceleration = 6; s.xAxisRnd = 1; s.useDestroyTimer = true; s.destroyAtTimer = 1; });
			w.neutron = Weapon("Neutron", 12, 12, s => { s.useDestroyTimer = true; s.destroyAtTimer = 0.5f; s.explosionDelay = 0.3f; });
			(w.rocketButton, w.mineButton, w.flameButton, w.neutronButton) = (fireButtons["Rocket"], fireButtons["Mine"], fireButtons["Flame"], fireButtons["Neutron"]);
			(w.rocketSfx, w.mineSfx, w.flameSfx, w.neutronSfx) = (Sound("rocket"), Sound("mine"), Sound("flame"), Sound("neutron"));
		});
		turret.With<AudioSource>();
		Go("Weapon Spawn Point", turret, 0, 1);
		Go("Explosion", Go("Effects", tank)).Hidden();
		player.laserSight = Go("Laser Sight", tank, 0, 8).Hidden();

		Go("Traffic").With<VehicleController>(v => {
			v.roadVeh = new[] { Vehicle("Car", 2, 1), Vehicle("Truck", 3, 0.8f) };
			v.roadSpawnPoints = new[] { -4.5f, -1.5f, 1.5f, 4.5f }.Select(x => Go("Spawn Point", null, x, 12).transform).ToArray();
			v.myMask = 1 << Vehicles;
		});

		Go("CarBounds", null, 0, -14).With<CarBounds>().gameObject.Box(30, 1).gameObject.With<Rigidbody2D>(b => b.isKinematic = true);
		Go("RocketBounds", null, 0, 14).With<RocketBounds>().gameObject.Box(30, 1);
		Go("DefenderBounds", null, 0, -7.5f).With<DefenderBounds>().gameObject.Box(30, 0.5f);
		Go("Barrier", null, -7, 0, "Barrier").Box(1, 40);
		Go("Barrier", null, 7, 0, "Barrier").Box(1, 40);

		GameObject label = Go("Floating Text", null, 0, -4);
		label.With<FloatingText>();
		label.With<Rigidbody2D>();
		label.With<MeshRenderer>();
		label.With<SortingLayer>(s => { s.layerName = "Text"; s.layerOrder = 5; });
		Go("Reset", null, 20, 0).With<Reset>().gameObject.Box(2, 1);
	}

	static GameObject Prefab(GameObject go)
	{
		Engine.MakePrefab(go);
		return go;
	}

	static GameObject Weapon(string name, float width, float height, Action<WeaponSystem> set)
	{
		GameObject weapon = Go(name, tag: "Weapon");
		weapon.With<WeaponSystem>(s => {
			s.targetTag = "Car";
			set(s);
		});
		weapon.With<Rigidbody2D>();
		weapon.Box(width, height);
		return Prefab(weapon);
	}

	static GameObject Vehicle(string name, float length, float speedMultiplier)
	{
		GameObject car = Go(name, tag: "Car");
		car.layer = Vehicles;
		car.With<Vehicle_AI>(v => {
			v.vehicles = Art(name + " Red", name + " Blue");
			v.wreck = Art("Wreck")[0];
			v.myMask = 1 << Vehicles;
			v.horn = new[] { Sound("horn") };
			v.speedMultiplier = speedMultiplier;
		});
		car.With<Rigidbody2D>();
		car.With<AudioSource>();
		car.Box(1, length);
		Go("Car Sprite", car).With<SpriteRenderer>();
		GameObject proximity = Go("Proximity", car);
		Go("Front", proximity, 0, -length / 2 - 0.1f);
		Go("Back", proximity, 0, length / 2 + 0.1f);
		GameObject effects = Go("Effects", car);
		Go("Flames", effects).Hidden();
		Go("Explosion", effects).Hidden();
		return Prefab(car);
	}

	static GameObject Bridge(int number)
	{
		GameObject bridge = Go("Bridge " + number, tag: "Overhead");
		bridge.With<SpriteRenderer>(s => s.sprite = Art("bridge")[0]);
		bridge.Box(16, 1);
		foreach (float x in new[] { -6f, 6f }) {
			GameObject car = Go("Bridge Car", bridge, x, 0);
			car.With<SpriteRenderer>();
			car.With<BridgeCars>(c => c.vehicles = Art("Car Red", "Car Blue"));
		}
		return Prefab(bridge);
	}
}
