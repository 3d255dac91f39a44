// Stand-in for 2D Toolkit: sprites, sprite collections and text meshes (blank art).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	// The art is blank, so the collection holds every name asked for: a new name gets the next id.
	public int GetSpriteIdByName(string name)
	{
		int i = System.Array.FindIndex(spriteDefinitions, d => d.name == name);
		if (i >= 0) return i;
		List<tk2dSpriteDefinition> defs = new List<tk2dSpriteDefinition>(spriteDefinitions);
		defs.Add(new tk2dSpriteDefinition { name = name });
		spriteDefinitions = defs.ToArray();
		return defs.Count - 1;
	}
}

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public tk2dSpriteDefinition CurrentSprite = new tk2dSpriteDefinition { name = "" };
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>
	/// Only a setter here, so FlipX cannot be read back, unlike 2D Toolkit, where its getter tells
	/// whether scale.x is negative.
	/// </summary>
	public bool FlipX
	{
		set { scale = new Vector3(Mathf.Abs(scale.x) * (value ? -1 : 1), scale.y, scale.z); }
	}

	public bool SetSprite(string name)
	{
		if (Collection == null) { CurrentSprite = new tk2dSpriteDefinition { name = name }; return true; }
		return SetSprite(Collection.GetSpriteIdByName(name));
	}

	public bool SetSprite(int newSpriteId)
	{
		if (Collection == null || newSpriteId < 0 || newSpriteId >= Collection.spriteDefinitions.Length) return false;
		CurrentSprite = Collection.spriteDefinitions[newSpriteId];
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string name)
	{
		Collection = newCollection;
		return SetSprite(name);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour, IShownText
{
	public string text = "";
	string committed;

	public void Commit() { committed = text; }

	public string ShownText { get { return committed ?? text; } }
}

namespace tk2dRuntime.TileMap
{
	public class TileInfo
	{
	}
}
