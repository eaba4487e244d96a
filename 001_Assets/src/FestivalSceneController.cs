/*
 * On start, puts the one Texture onto the materials of both objects, and logs an error instead if
 * any reference is missing.
 */
using UnityEngine;

public class FestivalSceneController : MonoBehaviour
{
    public GameObject Obj1;
    public GameObject Obj2;
    public Texture Texture;

    void Start()
    {
        // A missing renderer would throw at the material access, so it is checked together with
        // the objects and the texture.
        if (Texture == null || Obj1 == null || Obj1.renderer == null || Obj2 == null || Obj2.renderer == null)
        {
            Debug.LogError("FestivalSceneController Start null");
            return;
        }
        Obj1.renderer.material.mainTexture = Texture;
        Obj2.renderer.material.mainTexture = Texture;
    }
}
