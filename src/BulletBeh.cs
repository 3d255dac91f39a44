using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A projectile: Release sends it flying (in x and y) to the target, raises
/// ShotTargetComplete_event on arrival and removes it. A target gone in flight drops the shot.
/// </summary>
public class BulletBeh : MonoBehaviour
{
	public float speed = 25f;
	public GameObject target;
	public event EventHandler ShotTargetComplete_event;

	protected virtual void Awake()
	{
	}

	public void Release(ref GameObject target)
	{
		Shot(ref target);
		StartCoroutine(Fly());
	}

	protected virtual void Shot(ref GameObject targetEnemy)
	{
		target = targetEnemy;
	}

	private IEnumerator Fly()
	{
		yield return null;
		while (target) {
			Vector3 to = target.transform.position;
			to.z = transform.position.z;
			transform.position = Vector3.MoveTowards(transform.position, to, speed * Time.deltaTime);
			if (Vector3.Distance(transform.position, to) < 0.01f) {
				if (ShotTargetComplete_event != null)
					ShotTargetComplete_event(this, EventArgs.Empty);
				break;
			}
			yield return null;
		}
		Destroy(gameObject);
	}
}
