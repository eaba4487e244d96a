/*
 * Shows the average frames per second over each half-second interval and exposes the last instance
 * to run Awake through a static field.
 */
using UnityEngine;
using VersionAll;

public class FPS : DevInfo
{
	public static FPS Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	float accum   = 0; // FPS accumulated over the interval
    int   frames  = 0; // Frames drawn over the interval

	public void Show(bool show)
	{
		// Hiding turns off both the label and the per-frame sampling.
		infoLabel.enabled = show;
		enabled = show;
	}
	
    protected override void RefreshInfo()
    {
		// Adds the instantaneous frame rate scaled by timeScale; dividing by the frame count gives
		// the mean, so three frames at 60 show 60.00.
		accum += Time.timeScale / Time.deltaTime;
        frames++;
	}
	
	protected override void ShowInfo()
	{
        infoLabel.text = "FPS: " + (accum/frames).ToString("f2");

		accum=0.0f;
		frames=0;
	}
}
