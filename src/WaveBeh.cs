/*
 * Spawns wave Monsters after a set delay, places each in a row taken from WaveController's
 * coordinate arrays, and registers it in the wave list.
 */
using UnityEngine;
using System.Collections;

public class WaveBeh : MonoBehaviour 
{
    float timeCounter;
	bool isCreateMonster = false;
	/// <summary>
	/// Seconds CreateMonster waits before spawning, and also the threshold for
	/// UpdateInitialWaveTime.
	/// </summary>
	float initDelay = 4.0f; // Delay Time
	
	public float InitDelay {
		set { initDelay = value; }
		get { return initDelay; }
	}

	public IEnumerator CreateMonster(int pattern, int i, int j){
		yield return new WaitForSeconds(initDelay);
		
		// A null path entry for the pattern skips the spawn and logs it.
		if (PathManager.PATH_MONSTERS_DICT[pattern] != null) {
			GameObject clone = Instantiate(WaveController.GetInstance.monstersPrefabDict[pattern]) as GameObject;
			
			// Stage 
			int waveIndex = 5*i+j;
			// Names are 5*i+j, so row 2, column 3 gives Mon13.
			clone.name = "Mon" + waveIndex;
			clone.tag = "Monster";
			clone.transform.parent = transform;
			clone.transform.position = new Vector3(WaveController.GetInstance.xAxis[i]
					,WaveController.GetInstance.yAxis[i],WaveController.GetInstance.zAxis[i]);
			
			//--- set stats ---
			MonsterBeh monsterBeh = clone.GetComponent<MonsterBeh>();
			Status status = new Status();
			monsterBeh.stat = status.Setup(pattern);
			// j is passed as seconds, so each column starts walking j seconds after setup.
			monsterBeh.StartCoroutine_Auto(monsterBeh.Init(j));
			// Spawned into a paused or ended battle, it holds still like the others until play resumes.
			monsterBeh.enabled = WaveController.GetInstance.enabled;
			// Rows map in reverse: i 0 gives TilePosY 4, and i 4 gives 0.
			monsterBeh.TilePosY = Mathf.Abs(i-4);
			WaveController.GetInstance.monsterBehList.Add(monsterBeh);
			
		}else {
			Debug.Log("crash " + pattern);
		}
	}
	
	// Create Monster to Wave
	internal void UpdateInitialWaveTime()
	{
		// Adds frame time and sets the flag once the total passes initDelay.
		timeCounter += Time.deltaTime;
		if (timeCounter > initDelay && !isCreateMonster) {
			isCreateMonster = true;
		}
	}
}
