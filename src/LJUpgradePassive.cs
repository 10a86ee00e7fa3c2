/// <summary>
/// Character passive levels, 0-based: a character's level 1 to UI_CHARACTER_LEVEL_MAX is passive
/// level 0 to Max.
/// </summary>
public class LJUpgradePassive
{
    public enum E_Level
    {
        Max = LJConfig.UI_CHARACTER_LEVEL_MAX - 1,
    }
}
