using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public sealed class AllowAllVersionDeserializationBinder : System.Runtime.Serialization.SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            Type typeToDeserialize = null;

            
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;

            
            typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

            return typeToDeserialize;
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
            int start = fileName.LastIndexOf('/') + 1;
            string resourceName = fileName.Substring(start, fileName.LastIndexOf('.') - start);
            Debug.Log(resourceName);
            TextAsset asset = Resources.Load("Setting/" + resourceName) as TextAsset;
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
