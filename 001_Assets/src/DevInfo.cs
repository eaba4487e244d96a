/*
 * Base for on-screen diagnostics: subclasses sample every frame in RefreshInfo and write the label
 * in ShowInfo every half second.
 */
using UnityEngine;
using VersionAll;

public class DevInfo : MonoBehaviour
{
	public UILabel infoLabel;
	
    private float timeleft;
    private float updateInterval = 0.5f;
	
    void Start()
    {
		// Without a label the component disables itself, so Update never runs.
		if (!infoLabel)
		{
			enabled = false;
			return;
		}

		timeleft = updateInterval;
	}
	
	// Update is called once per frame
    void Update()
    {
		timeleft -= Time.deltaTime;
		
		// Sampling happens on every frame, before the interval check.
		RefreshInfo();
		
		if (timeleft <= 0.0)
		{
			ShowInfo();
			timeleft = updateInterval;
		}
	}
	
	protected virtual void RefreshInfo()
	{
	}
	
	protected virtual void ShowInfo()
	{
	}
}
