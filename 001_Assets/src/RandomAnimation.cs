/*
 * Plays a clip chosen at random from Animations after a random wait between the two interval
 * bounds.
 */
using UnityEngine;

public class RandomAnimation : MonoBehaviour {

	public string[] Animations;
	public float MinTimeInterval;
	public float MaxTimeInterval;
	private Animation _animation;
	private float _timeToPlay;
	// Use this for initialization
	void Start () {
		_animation = GetComponent<Animation>();
		_timeToPlay = Random.Range(MinTimeInterval, MaxTimeInterval);
	}
	
	// Update is called once per frame
	void Update () {
		if(Animations.Length > 0 )
		{
			_timeToPlay -= Time.deltaTime;
			if(_timeToPlay < 0)
			{
				// Range with ints excludes the upper bound, so every index is valid; the next wait
				// is drawn afresh.
				int r =  Random.Range(0, Animations.Length);
				_animation.Play(Animations[r]);
				_timeToPlay = Random.Range(MinTimeInterval, MaxTimeInterval);
				
			}
		}
	}
}
