/*
 * Adds one to the saved play-time counter, and writes it to PlayerPrefs, after each 60 seconds of
 * unpaused running.
 */
using UnityEngine;

public class timeCapture : MonoBehaviour
{
	private float timeTrackingCath;

   	private void timeTracking()
   	{
   		globalManager.gameStatistics.timeInTheGame++;
   		PlayerPrefs.SetInt("timeInTheGame",globalManager.gameStatistics.timeInTheGame);
   	}

 	private void Update()
 	{
 		if(Time.timeScale<=0f)
 			return;

 		// Time.deltaTime is already scaled by timeScale, so comparing against timeScale*60 makes
 		// each step about 60 real seconds at any time scale.
 		if(timeTrackingCath<Time.timeScale*60f)
 		{
 			timeTrackingCath+=Time.deltaTime;                         
 		}else{
 			timeTrackingCath=0f;
 			timeTracking();
 		}
 	}
}
