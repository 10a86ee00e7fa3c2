/// <summary>
/// JSON data handed to the effect (GFX) play functions; none of them reads a member of it.
/// </summary>
public class GJSONObject
{
}
