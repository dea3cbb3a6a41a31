/*
 * Runs a day-night cycle by setting skybox exposure and ambient intensity from the game clock each
 * frame; pressing Z also wipes all saved PlayerPrefs.
 */
using UnityEngine;

public class DayAndNight : MonoBehaviour
{
	
	float DayLength = 360.0f; 
	float defaultExposure = 0.8f;
	float DayFrequency;
	float exposure;
	
	void Start()
	{
		// Cos(Time.time * PI / 360) repeats every 720 seconds, so one full cycle takes twelve
		// minutes.
		DayFrequency = Mathf.PI / DayLength;
	}	
	
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Z)) {
			PlayerPrefs.DeleteAll();
		}
		// light
		// Exposure swings between 0.5 and 1.1 around 0.8.
		exposure = defaultExposure + Mathf.Cos(Time.time * DayFrequency) * 0.3f;
		RenderSettings.skybox.SetFloat("_Exposure", exposure);
		RenderSettings.ambientIntensity = exposure;

	}	   	
}
