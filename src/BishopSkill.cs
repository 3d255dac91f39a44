/*
 * Implements the two bishop skills, both acting on every living hero in HeroesManager's list. Each
 * CreateSkill override returns early while its cooldown flag is set. Otherwise it lets the base
 * class start the cooldown, plays the cast animation and passes a skill key plus that skill's
 * skills_damage entry to BridgeFunction, which applies a flat or percent heal and spawns effects
 * on each hero.
 */
using UnityEngine;
public class BishopSkill : HeroSkillManager{
	const string HealAll="HealAll";
	const string AllHealPercent="AllHealPercent";
	
	[SerializeField]
	private AudioClip healClip;
	
	protected override void Start ()
	{
		base.Start ();
		
	}
	
	internal override void CreateSkill01 ()
	{
		//if skill 0 is delaying that will be return;
		if(_isSkill1Delaying){
			return;
		}
		base.CreateSkill01 ();
		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill1);
		
		BridgeFunction(HealAll,this.ability.skills_damage[0]);
	}
	
	internal override void CreateSkill02 ()
	{
		//if skill 1 is delaying that will be return;
		if(_isSkill2Delaying){			
			return;
		}
		base.CreateSkill02 ();
		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill2);

		BridgeFunction(AllHealPercent,ability.skills_damage[1]);
	}
	
	/// <summary>
	/// The branch is picked by comparing function with the two constants; any other string only
	/// plays the sound, through the AudioSource the base class requires.
	/// </summary>
	private void BridgeFunction(string function,int point){
		if(Mz_BaseScene.ToggleEffectAudio){
			audio.PlayOneShot(healClip);
		}
		if (function == HealAll) {
			#region bishop heal skill
			for(int i=0;i<HeroesManager.Get_Instance.list_heroBeh.Count;i++){
				if(HeroesManager.Get_Instance.list_heroBeh[i].characterStatus==Base_CharacterBeh.CharacterState.Dead)continue;
				
				// The heal is clamped at maxHP: with point 300, a hero at 450 of 600 HP ends at
				// 600, not 750.
				if(HeroesManager.Get_Instance.list_heroBeh[i].stat.hp+point>HeroesManager.Get_Instance.list_heroBeh[i].stat.maxHP){
					HeroesManager.Get_Instance.list_heroBeh[i].stat.hp=HeroesManager.Get_Instance.list_heroBeh[i].stat.maxHP;
				}
				else{	
					HeroesManager.Get_Instance.list_heroBeh[i].stat.hp+=point;
				}
				
				HeroesManager.Get_Instance.list_heroBeh[i].heroSkillEffect.CreateAllHealEFX();
				
			}	
			#endregion
			
		}
		else if(function==AllHealPercent){
			for(int i=0;i<HeroesManager.Get_Instance.list_heroBeh.Count;i++){
				if(HeroesManager.Get_Instance.list_heroBeh[i].characterStatus==Base_CharacterBeh.CharacterState.Dead)continue;
				
				// This is a percent of each hero's own maxHP: point 10 on a hero with maxHP 1000
				// gives 100.
				float _percentValue=(HeroesManager.Get_Instance.list_heroBeh[i].stat.maxHP)*point/100;
				if(HeroesManager.Get_Instance.list_heroBeh[i].stat.hp+_percentValue>HeroesManager.Get_Instance.list_heroBeh[i].stat.maxHP){
					HeroesManager.Get_Instance.list_heroBeh[i].stat.hp=HeroesManager.Get_Instance.list_heroBeh[i].stat.maxHP;
				}
				else{	
					HeroesManager.Get_Instance.list_heroBeh[i].stat.hp+=_percentValue;
				}
				
				
				// The coroutine runs on this bishop, not on the healed hero, so it stops if the
				// bishop's object is deactivated or destroyed; its 8 seconds matches the
				// protection effect's duration below.
				StartCoroutine_Auto(HeroesManager.Get_Instance.list_heroBeh[i].AddStatusWithDuaration("defense",5f,8f));
				
				HeroesManager.Get_Instance.list_heroBeh[i].heroSkillEffect.CreateAllHealWithProtectionEFX(8f);
			}
		}

		
	}
}
