/*
 * Places a shadow object under a target by casting a ray straight down and snapping to the point
 * it hits.
 */
using UnityEngine;

/// <summary>
/// 影子跟随脚本
/// </summary>
public class WidgetShadow : MonoBehaviour
{
	public Transform appearance;
	public Renderer  renderer;
	private float    _lastRefresh;
	public Vector3   vOffset = Vector3.zero;

	void Awake()
	{
		if (renderer == null)
			renderer = GetComponentInChildren<Renderer>();

		renderer.material.renderQueue = 3104;
	}

	void Start()
	{
		CastShadow();
	}

	void Update()
	{
		CastShadow();
	}

	void CastShadow()
	{
		float current = Time.realtimeSinceStartup;

		// Refreshes at most once every 0.2 s of real time, so the shadow can trail a fast-moving
		// target slightly.
		if (appearance != null && current - _lastRefresh > 0.2f)
		{
			_lastRefresh = current;

			Vector3   pos = appearance.position;
			RaycastHit hit;

			if (Physics.Raycast(pos, Vector3.down, out hit))
			{
				pos = hit.point;
			}

			if (vOffset != Vector3.zero)
			{
				pos = appearance.position;
			}

			transform.position = pos;

			transform.localRotation = Quaternion.identity;
		}
	}
}
