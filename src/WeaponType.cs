/// <summary>
/// An empty enum: a value can come only from a cast or from its default, which is 0.
/// </summary>
public enum WeaponType
{
}
