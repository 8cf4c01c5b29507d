/*
 * Shared game control: the car transform, the music, sound-effect and pause flags, and navigation
 * to the game, menu, workshop and previous scenes.
 */
using UnityEngine;

public interface IGameController
{	
	Transform CarTransform { get; set; }
	bool IsMusicEnabled { get; set; }
	bool AreSfxEnabled { get; set; }
	bool IsPaused { get; set; }

	void OpenGameScene();
	void OpenMenuScene();
	void OpenWorkshopCarScene();
	void OpenWorkshopHumdingerScene();
    void OpenLastWorkshopScene();
    void OpenPreviousScene();
}
