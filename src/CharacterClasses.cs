/// <summary>Which characters may use an item; All is no restriction.</summary>
public enum CharacterClasses
{
	All,
	Warrior
}
