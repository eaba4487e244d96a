/*
 * Stores this object in a static field so other code can reach the HUD root.
 */
using UnityEngine;

public class BattleHUDRoot : MonoBehaviour
{
	static public GameObject go;

	void Awake() { go = gameObject; }
}
