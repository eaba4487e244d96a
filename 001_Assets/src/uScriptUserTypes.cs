/// <summary>
/// An empty class holding only a public parameterless constructor.
/// </summary>
public class uScriptUserTypes {  public uScriptUserTypes () {}  
}
