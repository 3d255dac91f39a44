/*
 * Declares a character behaviour that adds nothing to Base_CharacterBeh.
 */
using UnityEngine;

public class BucklerManager : Base_CharacterBeh
{	
}
