/*
 * Spawns unit and trap prefabs from Resources, gives each one a fresh Status built from the shared
 * UnitConfig entry for its name, starts its Init coroutine and records it in a list. A single
 * component on the object tagged GameController is reached through a static reference that
 * InitSingleton sets and OnDestroy clears. ShareUnitConfig must be assigned and InitSingleton
 * called before the spawn coroutines run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitManager : MonoBehaviour
{
    internal List<MonsterBeh> list_ofUnits = new List<MonsterBeh>();
    /// <summary>
    /// Every unit from CreateUnitOnWalkableArea gets this x value; only y and z come from the
    /// caller.
    /// </summary>
    private float unitStart = -9.6f;

    public static string Spearman = "Spearman";
    public static string Swordman = "Swordman";
    public static string Bowman = "Bowman";
    public static string Wizard = "Wizard";
    public static string PunjiTraps = "PunjiTraps";
    public static string Mud = "Mud";
    public static string Mole = "Mole";
    public static string BarrierSpikes = "BarrierSpikes";

    public static UnitConfig ShareUnitConfig;

    /// <summary>
    /// Holds the same eight names used as UnitConfig keys, in a different order from the one they
    /// are added in there.
    /// </summary>
    public static List<string> AllUnitName_List = new List<string>() {
        Spearman, Swordman, Bowman, Wizard, PunjiTraps,Mud,Mole,BarrierSpikes
    };

    private static UnitManager Instance;
    public static UnitManager GetInstance
    {
        get
        {
            // Logs the error but still returns null, so callers must make sure InitSingleton ran
            // first.
            if (Instance == null)
            {
                Debug.LogError("UnitManager instance is null");
            }

            return Instance;
        }
    }
    public static void InitSingleton()
    {
        if (Instance == null)
        {
            // Needs an object with this tag that carries a UnitManager; if there is none,
            // controller is null and GetComponent throws.
            GameObject controller = GameObject.FindGameObjectWithTag("GameController");
            Instance = controller.GetComponent<UnitManager>();
        }
       
    }

    void OnDestroy()
    {
        list_ofUnits.Clear();
        // Clearing the static lets a later InitSingleton pick up the component in a new scene.
        Instance = null;
    }

    void Start()
    {

        
        
    }

    /// <summary>
    /// As an iterator this does nothing until it is started as a coroutine; the dictionary lookup
    /// throws KeyNotFoundException if p_name has no config entry.
    /// </summary>
    public IEnumerator CreateUnitOnWalkableArea(string p_name, Vector3 p_position)
    {
        GameObject unitObj = Instantiate(Resources.Load("Prototypes/Units/" + p_name)) as GameObject;
        unitObj.transform.position =new Vector3(unitStart,p_position.y,p_position.z) ;
        unitObj.gameObject.tag = "Unit";
        unitObj.gameObject.name = p_name;
        MonsterBeh unitBeh = unitObj.GetComponent<MonsterBeh>();
            unitBeh.stat = new Status().ConfigNewUnitStat(ShareUnitConfig.unitsConfig_Dict[p_name]);
             StartCoroutine(unitBeh.Init());
        list_ofUnits.Add(unitBeh);

        yield return null;
    }

    public IEnumerator CreateTrapOnWalkableArea(string _name, Vector3 _position, TileArea area)
    {
        GameObject trapObj = Instantiate(Resources.Load("Prototypes/Units/" + _name)) as GameObject;
        trapObj.gameObject.tag = "Unit";
        trapObj.gameObject.name = _name;
        trapObj.transform.position = new Vector3(_position.x, _position.y, _position.z);
        MonsterBeh unitBeh = trapObj.GetComponent<MonsterBeh>();
        unitBeh.tileArea = area;
            unitBeh.stat = new Status().ConfigNewUnitStat(ShareUnitConfig.unitsConfig_Dict[_name]);
            StartCoroutine(unitBeh.Init());
        list_ofUnits.Add(unitBeh);

        // The child offset below is applied only after this coroutine resumes on a later frame.
        yield return null;

        float x_offset = 0;
        float y_offset = 0;
        // Example: a PunjiTraps child at local (0,0,0) ends at (0,-1,-0.2); names not listed here
        // get only the z shift of -0.2.
        if (_name == Mole)
        {
            y_offset = -0.5f;
        }
        else if (_name == PunjiTraps)
        {
            y_offset = -1f;
        }
        else if (_name == BarrierSpikes)
        {
            y_offset = 0.5f;
        }
       
        
        
        Transform animDataTransform = unitBeh.transform.Find("animation_data");
        if (animDataTransform != null)
        {
            animDataTransform.localPosition += new Vector3(x_offset,y_offset , -0.2f);
        }
    }
}
