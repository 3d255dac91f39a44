using UnityEngine;

/// <summary>The level-up window's texts and the values of the unit it shows.</summary>
public class LevelUpWindowData : MonoBehaviour
{
	public int currentLevel;
	public int currentMaxLevel;
	public double currentRequireExp;

	public tk2dTextMesh lv_textmesh;
	public tk2dTextMesh maxHP_textmesh;
	public tk2dTextMesh attack_textmesh;
	public tk2dTextMesh atk_speed_textmesh;
	public tk2dTextMesh defense_textmesh;
	public tk2dTextMesh requireExp_textmesh;
}
