/// <summary>
/// Two values, oldmap and newmap, telling map regions apart.
/// </summary>
public enum MapRegional
{
    oldmap,
    newmap,
}
