using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, from an empty PlayerPrefs store and a fixed seed, and
/// fails a test whose scripts threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest(bool defender = false)
	{
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Engine.quit = false;
		Engine.errors.Clear();
		Levels.Register(defender);
		Engine.LoadLevel(0);
		Engine.Frame();
	}

	public void Dispose() => Assert.Empty(Engine.errors);

	protected static string Do(params string[] commands)
	{
		string shown = "";
		foreach (string command in commands)
			shown = Engine.Command(command);
		return shown;
	}

	protected static GameObject Find(string name) => Engine.Find(name);

	protected static string Shown(string name) => Find(name).GetComponent<Text>().text;

	protected static int Count(string name) => Engine.scene.Count(g => g.name == name);

	protected static ControllerOfGame Game => Find("Game Controller").GetComponent<ControllerOfGame>();

	protected static VehicleController Traffic => Find("Traffic").GetComponent<VehicleController>();

	/// <summary>Starts the round with no traffic of its own, so a test places the cars.</summary>
	protected static void PlayQuiet()
	{
		Do("click Play", "wait 0.02");
		Traffic.StopAllCoroutines();
	}

	protected static Vehicle_AI Car(float x, float y, bool parked = false)
	{
		GameObject car = Traffic.GetPooledObject();
		car.transform.position = new Vector2(x, y);
		car.GetComponent<Rigidbody2D>().isKinematic = parked;
		car.SetActive(true);
		return car.GetComponent<Vehicle_AI>();
	}

	protected static float Speed(Vehicle_AI car) =>
		(float)typeof(Vehicle_AI).GetField("Speed", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(car);
}
