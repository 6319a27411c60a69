/*
 * Measures frames per second over windows of about one second: each frame adds Time.deltaTime, and
 * once a second has passed fps = frames / elapsed time (45 frames over 1.02 s gives about 44.1).
 * Decoration particles stay enabled only while fps is above 30.
 */
using UnityEngine;

public class FpsService {
	private static FpsService _instance;

	public float fps = 0;
	float leftTime = interval;
	const float interval = 1f;
	uint framesPast = 0;
	float accm = 0;

	public static FpsService getInstance(){
		if(_instance == null) _instance = new FpsService();
		return _instance;
	}

	public void TickFrame(){
		framesPast++;
		leftTime -= Time.deltaTime;
		accm += Time.deltaTime;
		if(leftTime <= 0f){
			fps = framesPast/accm;
			leftTime = interval;
			accm = 0;
			framesPast = 0;
			EnableDecorationParticleSystems = fps > 30;
		}
	}

	public bool EnableDecorationParticleSystems = true;
}
