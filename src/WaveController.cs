using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the waves of a battle. Wave w is wave (w - 1) % 10 of level (w - 1) / 10; a level has
/// WAVES_PER_LEVEL waves. A wave spawns 1 + index + level / 2 (at most 5) attackers on each of
/// the 5 rows; from level 1 on the level's last wave (every wave in Event Mode) brings a boss.
/// The next wave starts when the wave is dead; after the last one the battle is won.
/// </summary>
public class WaveController : MonoBehaviour
{
	public const int WAVES_PER_LEVEL = 3;
	public const int BOSS_ROW = 2;

	private static WaveController instance;
	public static WaveController GetInstance {
		get {
			if (instance == null) {
				GameObject controller = GameObject.FindGameObjectWithTag("GameController");
				if (controller != null)
					instance = controller.GetComponent<WaveController>();
			}
			return instance;
		}
	}

	/// <summary>Set when the world tree breaks; no wave runs on after it.</summary>
	public static bool SpringDead;

	public Dictionary<int, GameObject> monstersPrefabDict = new Dictionary<int, GameObject>();
	/// <summary>Spawn point of row i (grid row 4 - i).</summary>
	public float[] xAxis = { 20f, 20f, 20f, 20f, 20f };
	public float[] yAxis = { 2.35f, 0.15f, -2.05f, -4.25f, -6.45f };
	public float[] zAxis = { -3f, -4f, -5f, -6f, -7f };

	internal List<MonsterBeh> monsterBehList = new List<MonsterBeh>();
	internal List<BossBeh> bossBehList = new List<BossBeh>();

	internal int currentWave;
	internal int lastWave;
	internal bool _isBattleWon;
	private bool _isBossEveryWave;
	private WaveBeh currentWaveBeh;
	private float waveTime;

	private void Awake()
	{
		instance = this;
		SpringDead = false;
		foreach (KeyValuePair<int, string> path in PathManager.PATH_MONSTERS_DICT)
			monstersPrefabDict[path.Key] = Resources.Load(path.Value, typeof(GameObject)) as GameObject;
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>Runs from wave to the last wave of its level.</summary>
	public void ForceStart(int wave)
	{
		lastWave = (wave - 1) / 10 * 10 + WAVES_PER_LEVEL;
		StartWave(wave);
	}

	/// <summary>Event Mode: the waves of the current level, each with a boss.</summary>
	public void ForceStartEvent()
	{
		_isBossEveryWave = true;
		ForceStart(SaveManager.GetInstance.currentLevel * 10 + 1);
	}

	private void StartWave(int wave)
	{
		currentWave = wave;
		waveTime = 0;
		int level = (wave - 1) / 10;
		int index = (wave - 1) % 10;
		if (currentWaveBeh != null)
			Destroy(currentWaveBeh.gameObject, 5f);
		currentWaveBeh = new GameObject("Wave" + wave).AddComponent<WaveBeh>();
		currentWaveBeh.transform.parent = transform;

		int columns = Mathf.Min(5, 1 + index + level / 2);
		int patterns = Mathf.Min(PathManager.PATH_MONSTERS_DICT.Count, 3 + level);
		for (int i = 0; i < OrthographicTilemapEngine.ROWS; i++)
			for (int j = 0; j < columns; j++)
				currentWaveBeh.StartCoroutine(currentWaveBeh.CreateMonster(1 + (i + j + index) % patterns, i, j));
		if (_isBossEveryWave || (wave == lastWave && level > 0))
			StartCoroutine(CreateBoss(level, currentWaveBeh.InitDelay));
	}

	/// <summary>Boss level = level (at least 1); the big boss every fifth level, else the three in turn.</summary>
	private IEnumerator CreateBoss(int level, float delay)
	{
		yield return new WaitForSeconds(delay);
		int bossIndex = (level % 5 == 4) ? 3 : level % 3;
		BossStatConfig.BossLV = Mathf.Max(1, level);
		GameObject clone = Instantiate(Resources.Load(PathManager.PATH_BOSSES[bossIndex], typeof(GameObject))) as GameObject;
		clone.name = "Boss";
		clone.tag = "Boss";
		clone.transform.parent = transform;
		clone.transform.position = new Vector3(xAxis[BOSS_ROW], yAxis[BOSS_ROW], zAxis[BOSS_ROW]);
		BossBeh boss = clone.GetComponent<BossBeh>();
		boss.stat = new BossStatConfig().bossStatList[bossIndex];
		boss.TilePosY = 4 - BOSS_ROW;
		boss.Init();
		boss.enabled = enabled;
		bossBehList.Add(boss);
	}

	private void Update()
	{
		if (currentWaveBeh == null || _isBattleWon || SpringDead)
			return;
		currentWaveBeh.UpdateInitialWaveTime();
		waveTime += Time.deltaTime;
		// Spawning is done a second after the wave's delay.
		if (waveTime < currentWaveBeh.InitDelay + 1f || monsterBehList.Count > 0 || bossBehList.Count > 0)
			return;
		if (currentWave >= lastWave) {
			_isBattleWon = true;
			GUIManager.GetInstance.Handle_battleWon();
		}
		else
			StartWave(currentWave + 1);
	}
}
