/*
 * An empty behaviour with no fields and empty Start and Update methods.
 */
using UnityEngine;

public class BabelRecordList : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }
}
