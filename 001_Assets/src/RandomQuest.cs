using UnityEngine;

/// <summary>
/// One row of the bulletin board: its index in the host BulletinBoard's questInfoList.
/// </summary>
public class RandomQuest : MonoBehaviour
{
    public short questIdx;
    public GameObject host;
}
