/*
 * A coin plays its sound when it spawns, then fades to clear over 30 seconds and destroys itself.
 * If the player clicks it before then, it flies to the gold icon in one second, adds point gold
 * and is destroyed.
 */
using UnityEngine;
using Holoville.HOTween;

public class CoinBeh : MonoBehaviour
{
	#region Field
	private Vector3 targetPos;
	private tk2dSprite sprite;

	internal int point = 10;

	public AudioClip coin_clip;
	#endregion
	
	#region MonoBehaviour
	private void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
	}

	// Use this for initialization
	private void Start()
	{
		BattleStage.GetInstance.audioEffect.PlayOnecSound( coin_clip);
		// Converts the icon's screen position to world space once, at spawn.
		targetPos = Camera.main.ScreenToWorldPoint( GUIManager.GetInstance.coinIcon_screenPos);
		
		//Hiding after Overing xsecond.
		HOTween.To( this.sprite, 30, new TweenParms().Prop("color", Color.clear).Ease(EaseType.EaseInExpo)
    		.OnComplete( ()=>{ Destroy( this.gameObject);} ));	
	}
	
	// Update is called once per frame
	private void Update()
	{
	}
	#endregion

	private void OnMouseDown()
	{
		HOTween.To( this.transform, 1, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear)
		           .OnComplete( ()=>{
				GUIManager.GetInstance.AddGold( point);
				Destroy( this.gameObject);
	    	}	)
		);
	}
}
