using UnityEngine;

/// <summary>
/// What the scene files and the asset folders hold in the Unity project: the four levels built in
/// code, with the scripts' public fields filled by name as the scene files would, and the prefabs
/// and blank placeholder textures that the scripts load.
/// </summary>
public static class Scenes {

	public static void Register()
	{
		Engine.RegisterLevel("Cover", BuildCover);
		Engine.RegisterLevel("Settings", BuildSettings);
		Engine.RegisterLevel("MainGame", () => BuildGame<MainGame>(false, "biteApple", "biteBlack", "victory", "loseGame"));
		Engine.RegisterLevel("Challenge", () => BuildGame<Challenge>(true, "biteApple", "biteBlack", "victory", "tada", "loseGame"));

		Prefab<SnakeHeadController>("snakeHead", "SNAKE_HEAD");
		Prefab<SnakeBodyController>("snakeBody", "Untagged");
		Prefab<SnakeBodyController>("snakeTail", "SNAKE_TAIL");
		Prefab<EnemyHeadControllerC>("enemyHead", "ENEMY_1_HEAD");
		Prefab<EnemyBodyControllerC>("enemyBody", "Untagged");
		Prefab<EnemyBodyControllerC>("enemyTail", "ENEMY_1_TAIL");
		foreach (string apple in new string[] { "r", "bl", "lr", "b" }) {
			Prefab<FoodController>("apple_" + apple, "APPLE_" + apple.ToUpper());
		}

		foreach (string skin in new string[] { "g", "r", "b", "br", "bl" }) {
			Texture("Images/head_" + skin);
			Texture("Textures/Bodies/body_" + skin);
		}
		foreach (string picture in new string[] { "enemy_1", "enemy_2", "snake_1", "snake_2", "snake_3" }) {
			Texture("Textures/" + picture);
		}
	}

	static void Prefab<T>(string name, string tag) where T : MonoBehaviour
	{
		GameObject prefab = new GameObject(name);
		prefab.tag = tag;
		prefab.AddComponent<Renderer>();
		prefab.AddComponent<Collider>();
		prefab.AddComponent<T>();
		Engine.RegisterAsset("Prefabs/" + name, prefab);
	}

	static void Texture(string path)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.name = path.Substring(path.LastIndexOf('/') + 1);
		Engine.RegisterAsset(path, texture);
	}

	static void MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>().Play();
	}

	static GameObject Drawn(string name, Vector3 position)
	{
		GameObject drawn = new GameObject(name);
		drawn.AddComponent<Renderer>();
		drawn.transform.position = position;
		return drawn;
	}

	// A UI panel, drawn so that `look` shows it while it is active; a widget inside a panel is not.
	static GameObject Panel(string name, bool active, GameObject parent = null)
	{
		GameObject panel = new GameObject(name);
		panel.SetActive(active);
		if (parent != null) panel.transform.parent = parent.transform;
		else panel.AddComponent<Renderer>();
		return panel;
	}

	static void Fill(MonoBehaviour script, string field, object value)
	{
		script.GetType().GetField(field).SetValue(script, value);
	}

	static void BuildCover()
	{
		MainCamera();
		Drawn("title2", new Vector3(0, 2.5f, 0));
		Cover cover = new GameObject("Cover").AddComponent<Cover>();
		cover.snake = Drawn("snake", new Vector3(0, -1.5f, -4)).transform;
		cover.enemy = Drawn("enemy", new Vector3(1.2f, -1.5f, -4)).transform;
		cover.coverUI = Panel("coverUI", true);
		cover.manualUI = Panel("manualUI", false);
	}

	static void BuildSettings()
	{
		MainCamera();
		Drawn("marker", new Vector3(-0.35f, -0.5f, 0));
		Panel("chk_bgMusic", true).AddComponent<UISprite>();
		Panel("chk_soundEffects", true).AddComponent<UISprite>();
		new GameObject("Settings").AddComponent<Settings>();
	}

	// MainGame and Challenge: the game object with its sounds, the snake's holder, the start and
	// result panels and the shield; MainGame also has the enemy's holder, Challenge a level icon.
	static void BuildGame<T>(bool challenge, params string[] clips) where T : MonoBehaviour
	{
		MainCamera();
		GameObject game = new GameObject(typeof(T).Name);
		T script = game.AddComponent<T>();
		game.AddComponent<AudioSource>();
		foreach (string clip in clips) {
			AudioClip sound = new AudioClip();
			sound.name = clip;
			Fill(script, clip, sound);
		}
		GameObject snakeObj = new GameObject("snakeObj");
		snakeObj.AddComponent<SnakeController>();
		Fill(script, "snakeObj", snakeObj);
		if (!challenge) {
			GameObject enemyObj = new GameObject("enemyObj");
			enemyObj.AddComponent<EnemyController>();
			Fill(script, "enemyObj", enemyObj);
		}
		Fill(script, "startUI", Panel("startUI", true));
		GameObject resultUI = Panel("resultUI", false);
		Panel("time", true, resultUI).AddComponent<UILabel>();
		Panel("best", true, resultUI).AddComponent<UILabel>();
		if (challenge) Panel("levelIcon", true, resultUI).AddComponent<UISprite>();
		Fill(script, "resultUI", resultUI);
		Fill(script, "shiled", Panel("shiled", false));
	}
}
