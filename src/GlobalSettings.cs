/// <summary>
/// Holds static file paths, save file names and default numbers shared across the program. The
/// three item data paths are built from Application.dataPath when the class is first initialised.
/// The other names are fixed relative paths, and the ones starting with a dot use backslash
/// separators.
/// </summary>
public class GlobalSettings
{
    public static string File_Weapons    = UnityEngine.Application.dataPath + "/HeroesDefender/Resources/Setting/weapons.txt";
    public static string File_Armor      = UnityEngine.Application.dataPath + "/HeroesDefender/Resources/Setting/armor.txt";
    public static string File_Potions    = UnityEngine.Application.dataPath + "/HeroesDefender/Resources/Setting/Potions.txt";
    public static string File_GlobalVariables   = ".\\globals.dat";
    public static string File_Abilities  = ".\\abilities.dat";
    public static string Save_GlobalVariables= "global.dat";
    public static string Save_Character  = "player.dat";
    public static string Save_Inventory  = "inventory.dat";
    public static string Save_Directory  = ".\\Save\\Save";

    public static int attributePoints    = 10;
    public static int skillPoints        = 3;
    public static int partySize          = 6;
    public static int inventorySize      = 100;
}
