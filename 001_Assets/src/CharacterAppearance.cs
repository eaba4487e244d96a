using UnityEngine;

/// <summary>
/// A character model: the figure resource it is built from, under its "Appearance" child, and the
/// scale the figure was made at.
/// </summary>
public class CharacterAppearance : MonoBehaviour
{
    public string Figure;
    public Vector3 ScaleFactor = Vector3.one;

    public void GenerateAppearance()
    {
        Transform appearance = transform.Find("Appearance");
        GameObject figure = ResourceMgr.Load(Figure) as GameObject;
        if (appearance != null && figure != null)
        {
            GameObject model = (GameObject)Instantiate(figure);
            model.transform.parent = appearance;
            model.transform.localPosition = Vector3.zero;
        }
    }
}
