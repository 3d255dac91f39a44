/*
 * The world tree character, a scene singleton found by the name WorldTree and given fixed stats
 * and a scaled HP bar on Start. When damage takes HP to zero or below, ReceiveDamage clamps it to
 * 0 and sets WaveController.SpringDead. The next Update then raises worldTreeBroken_event.
 */
using UnityEngine;

public class WorldTreeBeh : Base_CharacterBeh {

	private static WorldTreeBeh instance;

	internal event System.EventHandler worldTreeBroken_event;

	public static WorldTreeBeh GetInstance {
		get {
			if(instance == null) {
				GameObject go = GameObject.Find("WorldTree");
				instance = go.GetComponent<WorldTreeBeh>();
				if(instance == null) {
					Debug.LogError("worldTree : is null");
				}
			}
			return instance;
		}
	}

	private void OnWorldTreeBroken_event(System.EventArgs e) {
		if(worldTreeBroken_event != null) {
			worldTreeBroken_event(this, e);
		}
	}

	protected override void Start () {
		base.Start ();
		
		this.tag = "WorldTree";

		hpbar_offsetPos = new Vector3(-1.5f, -6.8f, -1f);
		stat = new Status() {
			maxHP = 5000f,
			defense = 1f,
			regen = 1f,
			centerOfMassPos = new Vector3(-1.6f, -2f, 0)
		};
		
		CreateHUD();
		InitailizeHUDData();
		CreateCenterOfMass();
		hud_hpbar.SetActive(true);
		hud_hpbar.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
	}

	protected override void Update () {
		base.Update ();
		
		// _isAlive makes the broken event fire only once, even though HP stays at 0 on every later
		// frame.
		if( stat.hp <= 0 && _isAlive ) {
			_isAlive = false;
			OnWorldTreeBroken_event(System.EventArgs.Empty);
		}
	}

	private bool _isAlive = true;

	internal override void ReceiveDamage (float damage)
	{
		base.ReceiveDamage (damage);
		if(stat.hp <= 0) {
			stat.hp = 0f;
			WaveController.SpringDead = true;
		}
	}

}
