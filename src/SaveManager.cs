/*
 * Persists game data in two ways. BinarySaver writes an object graph to a file with
 * BinaryFormatter and reads it back; when the file is missing it falls back to a TextAsset under
 * Resources/Setting. A binder maps saved types onto the running assembly during loading.
 * SaveManager keeps gold, progress, items, events and team data in PlayerPrefs through one lazily
 * built instance, and ArmorSaver is the serializable form of Armor.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public sealed class AllowAllVersionDeserializationBinder : System.Runtime.Serialization.SerializationBinder
{
    /// <summary>
    /// Replaces the assembly name recorded in the stream with the running assembly's full name, so
    /// a type saved under another assembly version resolves to the current one. Type.GetType gives
    /// null if the type name isn't found there.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;

            return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
        }

        return null;
    }
}

[Serializable]
public class ArmorSaver
{
    public string name;
    public string fullName;
    public string description;

    public int price;

    /// <summary>
    /// Only the icon's name is stored, and it stays empty when the armor had no icon.
    /// </summary>
    public string iconName = string.Empty;

    public bool stackable;
    public int maxStack;

    public int reqLevel;
    public int reqStrength;
    public int reqAgility;
    public int reqIntellect;

    public CharacterClasses classRestriction;

    public float damageResistance;
    public int sAgility;
    public string function;

    public static explicit operator ArmorSaver(Armor item)
    {
        ArmorSaver tempItem = new ArmorSaver();
        tempItem.name = item.name;
        tempItem.fullName = item.fullName;
        tempItem.description = item.description;
        tempItem.price = item.price;
        if (item.icon != null)
        {
            tempItem.iconName = item.icon.name;
        }
        tempItem.stackable = item.stackable;
        tempItem.maxStack = item.maxStack;
        tempItem.reqLevel = item.reqLevel;
        tempItem.classRestriction = item.classRestriction;
        tempItem.reqStrength = item.reqStrength;
        tempItem.reqAgility = item.reqAgility;
        tempItem.reqIntellect = item.reqIntellect;
        tempItem.damageResistance = item.damageResistance;
        tempItem.sAgility = item.sAgility;
        tempItem.function = item.function;
        return tempItem;
    }
}

public static class BinarySaver
{
    public static void Save(object obj, string fileName)
    {
        using (FileStream fs = new FileStream(fileName, FileMode.Create))
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, obj);
            }
            catch (SerializationException se)
            {
                Debug.Log("Failed to serialize. Reason: " + se.Message);
                throw;
            }
            finally
            {
                fs.Close();
            }
        }
    }
    public static object Load(string fileName)
    {
        if (!File.Exists(fileName))
        {
            // Derives the resource name from the path. For "Data/Weapons.bin", start is 5 and the
            // length is 12 - 5 = 7, giving "Weapons", which is loaded from
            // Resources/Setting/Weapons. A path with no '/' starts at 0. A path with no '.' after
            // the last '/' gives a negative length, and Substring throws.
            int start = fileName.LastIndexOf('/') + 1;
            string resourceName = fileName.Substring(start, fileName.LastIndexOf('.') - start);
            Debug.Log(resourceName);
            TextAsset asset = Resources.Load("Setting/" + resourceName) as TextAsset;
            // Neither the file nor the bundled asset exists, so the caller gets null.
            if (asset == null)
                return null;
            using (MemoryStream ms = new MemoryStream(asset.bytes))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new AllowAllVersionDeserializationBinder();
                return bf.Deserialize(ms);
            }
        }
        else
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                object result = null;
                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new AllowAllVersionDeserializationBinder(); //used this line to avoid  "Binary Format Error"
                    result = bf.Deserialize(fs);
                }
                catch (SerializationException se)
                {
                    Debug.Log("Failed to deserialize. Reason: " + se.Message);
                    throw;
                }
                finally
                {
                    fs.Close();
                }

                return result;
            }
        }
    }
}

/// <summary>
/// The saved game, kept in PlayerPrefs under the field names. A text never saved reads string.Empty.
/// </summary>
public class SaveManager
{
	/// <summary>
	/// Each public field is stored as its own PlayerPrefs string under the field's name, through
	/// reflection in Load and SaveTeamData. Renaming a field changes its key. Every field must stay
	/// a string, or SetValue in Load and the cast in SaveTeamData throw.
	/// </summary>
	public class TeamData
	{
		public string selectedHeroes, unSelectHeroes, selectedHelperList, unlockedHelperCard_List, allHeroesDataDict, allhelperDataDict;
	}
	public class PurchasedInfo
	{
		public string purchasedCardSlots;
	}

	const string LOADED_KEY = "SaveManager";
	static SaveManager instance;
	/// <summary>The save is read again when PlayerPrefs were wiped (MainMenu's reset).</summary>
	public static SaveManager GetInstance
	{
		get
		{
			// For example, after PlayerPrefs.DeleteAll the marker is gone. The next access then
			// drops the cached instance, including any unsaved changes, and reloads the defaults.
			if (instance == null || !PlayerPrefs.HasKey(LOADED_KEY))
				InitSingleton();
			return instance;
		}
	}

	public int gold, remainEXP, currentLevel, monsterKills;
	public string itemDataDict, eventdata;
	public TeamData teamData = new TeamData();
	public PurchasedInfo purchasedInfo = new PurchasedInfo();

	public static void InitSingleton()
	{
		instance = new SaveManager();
		instance.Load();
		// The next PlayerPrefs.Save flushes the marker together with the data; SaveTeamData,
		// SaveEVENTDATA and SaveItem each make that call.
		PlayerPrefs.SetInt(LOADED_KEY, 1);
	}

	void Load()
	{
		gold = PlayerPrefs.GetInt("gold", 0);
		remainEXP = PlayerPrefs.GetInt("remainEXP", 0);
		currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
		monsterKills = PlayerPrefs.GetInt("monsterKills", 0);
		itemDataDict = PlayerPrefs.GetString("itemDataDict", string.Empty);
		eventdata = PlayerPrefs.GetString("eventdata", string.Empty);
		purchasedInfo.purchasedCardSlots = PlayerPrefs.GetString("purchasedCardSlots", string.Empty);
		// Without binding flags, GetFields returns the public instance fields, so all six team
		// strings are read under their own names.
		foreach (System.Reflection.FieldInfo field in typeof(TeamData).GetFields())
			field.SetValue(teamData, PlayerPrefs.GetString(field.Name, string.Empty));
	}

	public void Save()
	{
		// gold is not written here directly; SaveTrade below writes it together with the item
		// list.
		PlayerPrefs.SetInt("remainEXP", remainEXP);
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		PlayerPrefs.SetInt("monsterKills", monsterKills);
		PlayerPrefs.SetString("purchasedCardSlots", purchasedInfo.purchasedCardSlots);
		PlayerPrefs.SetString("eventdata", eventdata);
		// SaveTeamData and SaveItem each call PlayerPrefs.Save, so one call to Save flushes
		// storage twice.
		SaveTeamData();
		SaveTrade();
	}

	public void SaveTeamData()
	{
		foreach (System.Reflection.FieldInfo field in typeof(TeamData).GetFields())
			PlayerPrefs.SetString(field.Name, (string)field.GetValue(teamData));
		PlayerPrefs.Save();
	}

	public void SaveEVENTDATA()
	{
		PlayerPrefs.SetString("eventdata", eventdata);
		PlayerPrefs.Save();
	}

	/// <summary>Gold and items.</summary>
	public void SaveTrade()
	{
		// Callers set gold and itemDataDict first, then call this method; ShopControl does so
		// after each buy and sell.
		PlayerPrefs.SetInt("gold", gold);
		SaveItem();
	}

	public void SaveItem()
	{
		PlayerPrefs.SetString("itemDataDict", itemDataDict);
		PlayerPrefs.Save();
	}
}
