/*
 * Holds tag strings as constants, so a tag is compared against one shared value.
 */
using UnityEngine;

public class TagManager
{
	public const string WALKABLEAREA = "WalkingTable";
	public const string WORLDTREE = "WorldTree";
	public const string Boss = "Boss";
	public const string MONSTER = "Monster";
	public const string HERO = "Hero";
	public const string UNIT = "Unit";
	public const string Card = "Card";
}
