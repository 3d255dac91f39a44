/*
 * Base behaviour for a hero's two skills: it wires the shared skill buttons under the top-right
 * anchor to this hero, runs cooldowns and spawns particle effects. A button click reaches
 * CreateSkill01 or CreateSkill02 only while this hero is Active. Subclasses override those to cast
 * and call the base, which starts a delay coroutine that greys the icon, shows the countdown text
 * and creates a CountingTimeBeh timer object. When that timer reports completion the delaying flag
 * clears, and if this hero is still active SyncronizeSkillIcons repaints the shared icons from
 * ability.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;
using JsonFx.Json;


[RequireComponent (typeof(AudioSource))]
public class HeroSkillManager:MonoBehaviour,ISkillEffectManager {
	public SkillAbility ability;
	
	protected HeroBeh heroBeh;
	public GameObject effect_Instance;
	public string effectName;
	public Vector3 spawnPoint;
	public BulletBeh bulletBeh{get;set;}

	private AudioSource audioSource;
	public AudioClip effect_clip;
	public Mz_GuiButtonBeh skill1_icon;
	public Mz_GuiButtonBeh skill2_icon;
	
	private tk2dTextMesh skill1_CooldownTextmesh;
	private tk2dTextMesh skill2_CooldownTextmesh;
	
	[SerializeField]
	private GameObject allHealEffectParticle;
	[SerializeField]
	private GameObject Shield_Buff_effect;
	
	/// <summary>
	/// Every hero's manager runs this and subscribes to the same two buttons, which is why the
	/// click handlers check the hero's state. The two Resources loads at the end replace whatever
	/// the serialized fields held.
	/// </summary>
	protected virtual void Start(){
		this.heroBeh=GetComponent<HeroBeh>();
		this.audioSource=GetComponent<AudioSource>();
		audioSource.volume=0.4f;
		
		Transform skill1_iconAnchor=HeroesManager.Get_Instance.topRight_anchor.Find("Skill_0");
		Transform skill2_iconAnchor=HeroesManager.Get_Instance.topRight_anchor.Find("Skill_1");
		
		this.skill1_icon=skill1_iconAnchor.GetComponent<Mz_GuiButtonBeh>();
		this.skill2_icon=skill2_iconAnchor.GetComponent<Mz_GuiButtonBeh>();
		
		skill1_icon.clickEvent+=Skill1_icon_click_event;
		skill2_icon.clickEvent+=Skill2_icon_click_event;
		
		Transform skill1_cooldownTransform=skill1_iconAnchor.Find("cooldown_textmesh");
		Transform skill2_cooldownTransform=skill2_iconAnchor.Find("cooldown_textmesh");

		skill1_CooldownTextmesh=skill1_cooldownTransform.GetComponent<tk2dTextMesh>();
		skill2_CooldownTextmesh=skill2_cooldownTransform.GetComponent<tk2dTextMesh>();
		
		allHealEffectParticle=Resources.Load("ParticleFX/AllHealEffect",typeof(GameObject))as GameObject;
		Shield_Buff_effect=Resources.Load("ParticleFX/ProtectionRing",typeof(GameObject))as GameObject;
	}

	


	private void Skill1_icon_click_event (object sender, EventArgs e){
		if(heroBeh.characterStatus==Base_CharacterBeh.CharacterState.Active){
			CreateSkill01();
		}
	}
	private void Skill2_icon_click_event(object sender, EventArgs e){
		if(heroBeh.characterStatus==Base_CharacterBeh.CharacterState.Active){
			CreateSkill02();
		}
	}
	protected  virtual void Update(){
		// The buttons are shared: only the active hero's countdowns write on their texts.
		bool _isActive=heroBeh.characterStatus==Base_CharacterBeh.CharacterState.Active;
		// Unity's bool conversion is false for a null or destroyed object, so this runs only while
		// the timer object exists.
		if(timeCounterSkill1_Obj)timeCounterSkill1_Obj.GetComponent<CountingTimeBeh>().displayTimeRemain_Textmesh=_isActive?skill1_CooldownTextmesh:null;
		if(timeCounterSkill2_Obj)timeCounterSkill2_Obj.GetComponent<CountingTimeBeh>().displayTimeRemain_Textmesh=_isActive?skill2_CooldownTextmesh:null;
	}
	
	/// <summary>
	/// Loads ParticleFX/{effectName} on each call, parents it to this hero at the local spawnPoint
	/// and copies the enemy's world Euler angles as its local rotation; the ref parameter is only
	/// read.
	/// </summary>
	internal virtual void CreateEffect(ref GameObject enemy){
		effect_Instance=Instantiate(Resources.Load(string.Format("ParticleFX/{0}",effectName),typeof(GameObject))) as GameObject;
		effect_Instance.transform.parent=transform;
		effect_Instance.transform.localRotation=Quaternion.Euler(enemy.transform.eulerAngles);
		effect_Instance.transform.localPosition=spawnPoint;
		bulletBeh=effect_Instance.GetComponent<BulletBeh>();
		
		if(Mz_BaseScene.ToggleMusicAudio){
			audioSource.PlayOneShot(effect_clip);
		}
	}
	
	internal void SyncronizeSkillIcons(){
		
		// Indices 0 and 1 are read, so skills_name needs at least two entries whenever it is not
		// empty.
		if(this.ability.skills_name.Length!=0){
			skill1_icon.sprite.SetSprite(ability.skills_name[0]);
			skill2_icon.sprite.SetSprite(ability.skills_name[1]);
			skill1_icon.sprite.color=(_isSkill1Delaying)?Color.grey:Color.white;
			skill2_icon.sprite.color=(_isSkill2Delaying)?Color.grey:Color.white;
			skill1_CooldownTextmesh.gameObject.SetActive(_isSkill1Delaying);
			skill2_CooldownTextmesh.gameObject.SetActive(_isSkill2Delaying);
		}
	}
	internal virtual void CreateSkill01(){
		StartCoroutine_Auto(Skill1DelayCounter(ability.cooldown[0]));
	}
	internal virtual void CreateSkill02(){
		StartCoroutine_Auto(Skill2DelayCounter(ability.cooldown[1]));
	}
	internal void CreateAllHealEFX(){

		GameObject allHealEffect_Instantiate=Instantiate(allHealEffectParticle)as GameObject;
		
		// ability.heroEffectTransform is overwritten by each new effect, so it refers only to the
		// latest one.
		ability.heroEffectTransform=allHealEffect_Instantiate.transform;
		ability.heroEffectTransform.parent=transform;
		ability.heroEffectTransform.localPosition=Vector3.zero;
		StartCoroutine_Auto(WaitForDestroyEffect(_effect:allHealEffect_Instantiate,_duration: 2.0f));
	}
	internal void CreateAllHealWithProtectionEFX(float _duration){
		GameObject protectionEffect_Instantiate=Instantiate(Shield_Buff_effect) as GameObject;
		ability.heroEffectTransform=protectionEffect_Instantiate.transform;
		
		protectionEffect_Instantiate.transform.parent=transform;
		protectionEffect_Instantiate.transform.localPosition=Vector3.zero;
		
		StartCoroutine_Auto(WaitForDestroyEffect(_effect:protectionEffect_Instantiate,_duration:_duration));
	}
	
	
	/// <summary>
	/// Destroys the effect after the delay and then calls ClearInstantiateObj, which does nothing
	/// here unless a subclass overrides it.
	/// </summary>
	protected IEnumerator WaitForDestroyEffect(GameObject _effect,float _duration){
		yield return new WaitForSeconds(_duration);
		Destroy(_effect);
		
		ClearInstantiateObj();
	}
	protected virtual void ClearInstantiateObj(){}
	/// <summary>
	/// Set when a cooldown starts and cleared by the timer's completion handler; subclasses check
	/// it before casting.
	/// </summary>
	protected bool _isSkill1Delaying;
	protected GameObject timeCounterSkill1_Obj;
	/// <summary>
	/// Kept in a field so the lambda can unsubscribe itself from the timer; each cooldown start
	/// replaces it.
	/// </summary>
	private Action Handle_Skill1_countingTimeComplete_event;
	/// <summary>
	/// All the work happens before the single yield, so StartCoroutine_Auto sets the flag, the grey
	/// icon and the timer in the same frame as the cast.
	/// </summary>
	internal IEnumerator Skill1DelayCounter(float _cooldown){
		skill1_CooldownTextmesh.gameObject.SetActive(true);
		_isSkill1Delaying=true;
		skill1_icon.sprite.color=Color.grey;
		
		// The timer object is named after the skill, for example Purification_timerObj for the
		// bishop's first skill.
		timeCounterSkill1_Obj=new GameObject(string.Format("{0}_timerObj",ability.skills_name[0]),new Type[]{typeof(CountingTimeBeh)});
		CountingTimeBeh countingTime=timeCounterSkill1_Obj.GetComponent<CountingTimeBeh>();

		CountingTimeBeh.countingTimeBeh_list.Add(countingTime);

		countingTime.duration=_cooldown;
		countingTime.displayTimeRemain_Textmesh=skill1_CooldownTextmesh;
		
		Handle_Skill1_countingTimeComplete_event=()=>{
			
			
			countingTime.countingTimeComplete_event-=Handle_Skill1_countingTimeComplete_event;
			_isSkill1Delaying=false;
			// The icons are shared by all heroes, so an inactive hero only clears its flag and
			// leaves them alone.
			if(heroBeh.characterStatus==Base_CharacterBeh.CharacterState.Active)SyncronizeSkillIcons();
		};
		
		
		countingTime.countingTimeComplete_event+=Handle_Skill1_countingTimeComplete_event;
		
		yield return null;
	}

	protected bool _isSkill2Delaying;
	protected GameObject timeCounterSkill2_Obj;
	private Action Handle_Skill2_countingTimeComplete_event;
	/// <summary>
	/// Same steps as Skill1DelayCounter, using index 1 of the ability's names and cooldowns and the
	/// second icon.
	/// </summary>
	internal IEnumerator Skill2DelayCounter(float _cooldown2){
		skill2_CooldownTextmesh.gameObject.SetActive(true);
		_isSkill2Delaying=true;
		skill2_icon.sprite.color=Color.grey;
		timeCounterSkill2_Obj=new GameObject(string.Format("{0}_timerObj",ability.skills_name[1]),new Type[]{typeof(CountingTimeBeh)});
		
		CountingTimeBeh counting=timeCounterSkill2_Obj.GetComponent<CountingTimeBeh>();

		CountingTimeBeh.countingTimeBeh_list.Add(counting);

		counting.duration=_cooldown2;
		counting.displayTimeRemain_Textmesh=skill2_CooldownTextmesh;
		
		Handle_Skill2_countingTimeComplete_event=()=>{
			counting.countingTimeComplete_event-=Handle_Skill2_countingTimeComplete_event;
			_isSkill2Delaying=false;
			if(heroBeh.characterStatus==Base_CharacterBeh.CharacterState.Active)SyncronizeSkillIcons();
		};
		counting.countingTimeComplete_event+=Handle_Skill2_countingTimeComplete_event;
		
		yield return null;
	}

}
