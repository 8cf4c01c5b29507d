/*
 * Loads the game state from a file in the persistent data folder on Awake and saves it on request,
 * marking each save with CurrentVersion.
 */
using UnityEngine;
using System.IO;

public class GameStateArchiver : MonoBehaviour
{
    public const int CurrentVersion = 21;
    [SerializeField] GameState _gameState;
    
    private string _path;

    private void Awake()
    {
        _path = Path.Combine(Application.persistentDataPath, "caravancrasher.log");

        try
        {
            Load();
        }
        catch (System.Exception e)
        {
            // A failed load is only logged, so the game carries on with the state's current
            // values.
            Debug.Log(string.Format("Failed to load GameState ({0})", e));
        }
    }

    public void Save()
    {
        Debug.Log(string.Format("Saving {0} v{1}", _path, CurrentVersion));
        _gameState.Save(_path, CurrentVersion);
    }

    public void Load()
    {
        Debug.Log(string.Format("Loading {0} v{1}", _path, CurrentVersion));
        _gameState.Load(_path);
    }
}
