/*
 * Debug commands that wipe PlayerPrefs, delete files in the persistent data folder, load a scene
 * by name, or reset the tank's stats to zero and save the game state.
 */
using System.IO;
using UnityEngine;

public class DebugPanel : MonoBehaviour
{
    #region Fields

    [SerializeField] private CarProperties _tankProperties;

    #endregion

    #region Methods

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void ClearSaveFile()
    {
        // Only top-level files are deleted; subfolders and their contents stay.
        var files = Directory.GetFiles(Application.persistentDataPath);

        for (int i = 0; i < files.Length; i++)
        {
            Debug.Log("Deleted: " + files[i]);
            File.Delete(files[i]);
        }
    }

    public void LoadScene(string scene)
    {
        Application.LoadLevel(scene);
    }

    public void SaveIncorrectTankStats()
    {
        _tankProperties.IsPurchased = true;
        _tankProperties.Chassis.Current = 0;
        _tankProperties.Suspension.Current = 0;
        _tankProperties.Tires.Current = 0;
        _tankProperties.Acceleration.Current = 0;

        // Saving goes through the first GameStateArchiver found in the scene, which must exist.
        var stateArchiver = FindObjectOfType<GameStateArchiver>();
        stateArchiver.Save();
    }

    #endregion
}
