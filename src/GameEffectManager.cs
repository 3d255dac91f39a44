using UnityEngine;

/// <summary>
/// Creates effects and projectiles from the prefabs under ParticleFX/. A particle effect removes
/// itself after a few seconds; a bullet is removed by its BulletBeh on arrival.
/// </summary>
public class GameEffectManager
{
	public const float PARTICLE_LIFETIME = 3f;

	private static GameEffectManager instance;
	public static GameEffectManager Instance {
		get {
			if (instance == null)
				instance = new GameEffectManager();
			return instance;
		}
	}

	public GameObject CreateParticleEffect(string name, Vector3 pos)
	{
		GameObject effect = CreateBulletEffect(name, pos);
		Object.Destroy(effect, PARTICLE_LIFETIME);
		return effect;
	}

	public GameObject CreateBulletEffect(string name, Vector3 pos)
	{
		GameObject obj = Object.Instantiate(Resources.Load("ParticleFX/" + name, typeof(GameObject))) as GameObject;
		obj.name = name;
		obj.transform.position = pos;
		return obj;
	}
}
