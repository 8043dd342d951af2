// The start's part of a level (scenes are not written): when a mission scene has loaded it places the few objects the
// scene holds, which the game's code then finds: the "Player" placeholder that InitPlayer replaces with the chosen hero
// (when game_START shows), the floor it stands on, the follow camera with its star-pickup effect, and the pet.
using UnityEngine;

static partial class Program
{
	static partial void SceneLoaded(string scene)
	{
		ConfigManager config = ConfigManager.Instance;
		for (int i = 1; i <= config.LevelSize; i++)
		{
			if (config.GetLevelConfig(i).scname == scene)
			{
				PlaceLevel();
				return;
			}
		}
	}

	internal static void PlaceLevel()
	{
		new GameObject("Player");
		Floor();

		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 4, -20);
		cam.AddComponent<Camera>();
		// The star-pickup effect: its appear clip's closing event counts the star (PropTrigger.show).
		var star = new GameObject("Star");
		star.transform.parent = cam.transform;
		star.SetActive(false);
		star.AddComponent<PropTrigger>().type = eProp.star;
		var appear = star.AddComponent<Animation>();
		appear.clip = new AnimationClip { name = "appear" };
		appear.clip.events = new[] { new AnimationEvent { time = 1, functionName = "show" } };
		cam.AddComponent<CameraControl>().Star = star;

		Object.Instantiate(Resources.Load("prefab/PetControl"));
	}

	/// <summary>The floor: a wide box on the platform layer, its top at y 0.</summary>
	internal static void Floor()
	{
		var floor = new GameObject("Floor");
		floor.layer = Layer.platformIndex;
		floor.transform.position = new Vector3(0, -0.5f, 0);
		floor.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 10);
	}
}
