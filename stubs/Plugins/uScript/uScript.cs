// Stand-in for the uScript visual scripting plug-in: the base class of its logic nodes and the
// attributes that describe a node in its editor. Nothing here runs a graph; a node is called directly.
using System;

public class uScriptLogic
{
}

public class FriendlyName : Attribute
{
    public readonly string Name;
    public FriendlyName(string name) { Name = name; }
}

public class NodeDescription : Attribute
{
    public readonly string Value;
    public NodeDescription(string value) { Value = value; }
}

public class NodePath : Attribute
{
    public readonly string Value;
    public NodePath(string value) { Value = value; }
}

public class NodeCopyright : Attribute
{
    public readonly string Value;
    public NodeCopyright(string value) { Value = value; }
}

public class NodeToolTip : Attribute
{
    public readonly string Value;
    public NodeToolTip(string value) { Value = value; }
}

public class NodeAuthor : Attribute
{
    public readonly string Author;
    public readonly string Url;
    public NodeAuthor(string author, string url) { Author = author; Url = url; }
}

public class NodeHelp : Attribute
{
    public readonly string Value;
    public NodeHelp(string value) { Value = value; }
}
