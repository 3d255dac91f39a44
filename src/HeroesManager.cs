/*
 * Scene singleton that reads the saved team, spawns three heroes from prefabs and activates the
 * first. IE_LoadCharacter resolves the hero names, prefabs and icon names, then starts
 * InitHeroesManager. That fills the stat table, instantiates and configures each hero, waits until
 * hero 0 reports ready, activates it and fires InitHeroesCompleteEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JsonFx.Json;
using Parse;

public class HeroesManager : MonoBehaviour {
	
	public const string Paladin="Paladin";
	public const string Hunter="Hunter";
	public const string Bishop="Bishop";
	public const string Saber="Saber";
	public const string Witch="Witch";

	
	public static List<string> AllHeroNames_List=new List<string>(){Paladin,Hunter,Bishop,Saber,Witch};
	
	private static HeroesManager instance;
	public Transform topRight_anchor;
	public Transform hero_0_icon_group;
	public Transform hero_1_icon_group;
	public Transform hero_2_icon_group;
	#region CreateRegion
	
	private GameObject[] heroObjsPrefab_Array=new GameObject[3];
	internal string[] heroesIconsName_Array=new string[3];
	
	/// <summary>
	/// One slot per team position at a fixed x, 4.4 units apart in y; lower rows get a smaller z.
	/// </summary>
	private Vector3[] spawnPoints=new[]{
		new Vector3(-7.4f,2.35f,-3),
		new Vector3(-7.4f,-2.05f,-5),
		new Vector3(-7.4f,-6.45f,-7)
	};
	internal List<HeroBeh> list_heroBeh=new List<HeroBeh>();
	#endregion
	
	internal List<string> createHeroList=new List<string>();
	private HeroesConfig herosConfig=new HeroesConfig();
	public event Action InitHeroesCompleteEvent;
	public static HeroesConfig SharedHeroConfig;
	#region singleton
	
	public static HeroesManager Get_Instance{
		get{
			// Found lazily from the object tagged GameController and cached; OnDestroy clears the
			// cache so the next scene looks it up again.
			if(instance==null){
				GameObject gamecontrol=GameObject.FindGameObjectWithTag("GameController");
				instance=gamecontrol.GetComponent<HeroesManager>();
			}
			return instance;
		}
	}
	private void OnDestroy(){
		instance=null;
	}
	#endregion
	
	private void Start () {
		
	}
	
	internal IEnumerator IE_LoadCharacter(){
		string[] _teamArray=JsonReader.Deserialize<string[]>(SaveManager.GetInstance.teamData.selectedHeroes);
		
		// A null or empty saved team falls back to Hunter, Witch, Paladin. Only indices 0 to 2 are
		// used below, so the list needs at least three names, each matching a prefab under
		// Prototypes/Characters and a key in both config tables.
		if(_teamArray!=null && _teamArray.Length!=0){			
			foreach(string _characterName in _teamArray){
				createHeroList.Add(_characterName);
			}
		}
		else {
			createHeroList.Add(Hunter);
			createHeroList.Add(Witch);
			createHeroList.Add(Paladin);
		}
		
		heroObjsPrefab_Array[0] = Resources.Load (string.Format ("Prototypes/Characters/{0}", createHeroList[0]), typeof(GameObject)) as GameObject;
		heroesIconsName_Array[0]=string.Format("{0}_icon",createHeroList[0]);
		
		heroObjsPrefab_Array[1] = Resources.Load (string.Format ("Prototypes/Characters/{0}", createHeroList[1]), typeof(GameObject)) as GameObject;
		heroesIconsName_Array[1]=string.Format("{0}_icon",createHeroList[1]);
		
		heroObjsPrefab_Array[2] = Resources.Load (string.Format ("Prototypes/Characters/{0}", createHeroList[2]), typeof(GameObject)) as GameObject;
		heroesIconsName_Array[2]=string.Format("{0}_icon",createHeroList[2]);
		
		StartCoroutine_Auto(InitHeroesManager());
		
		yield return null;
	}
	private IEnumerator InitHeroesManager(){
		// herosConfig was built with the parameterless constructor, so this is the single call
		// that fills its stat table.
		herosConfig.ConfigHeroesStatus();
		
		CreateCharacter();
		
		// Polls once per frame; only hero 0 is awaited before it is activated.
		while(list_heroBeh[0]._isReady==false){
			yield return null;
		}
		list_heroBeh[0].SetActive();
		list_heroBeh[0].SetUnActiveOther();
		
		if(InitHeroesCompleteEvent!=null)InitHeroesCompleteEvent();
	}
	private void CreateCharacter(){
		for (int i=0; i<3; i++) {
			GameObject heroObj = Instantiate (heroObjsPrefab_Array [i])as GameObject;
			heroObj.transform.position = spawnPoints [i];
			heroObj.name = createHeroList[i];
			heroObj.tag = "Hero";
			HeroBeh innerBeh = heroObj.GetComponent<HeroBeh> ();
			// Set right after Instantiate, before Unity calls the hero's Start.
			innerBeh.heroSkillEffect.ability=herosConfig.dict_heroAbility[createHeroList[i]];
			innerBeh.SetupStatus (herosConfig.dict_heroStat[createHeroList[i]]);
			list_heroBeh.Add (innerBeh);
		}	

	}
}
