/*
 * Forwards OnReset, StartChunkSpawning and StopChunkSpawning to every ChunkSpawner found among its
 * children when Start runs.
 */
using UnityEngine;

public class ChunkSpawnerMessageRelay : MonoBehaviour
{
	private ChunkSpawner[] _chunkSpawners;

	// Use this for initialization
	void Start ()
    {
		_chunkSpawners = GetComponentsInChildren<ChunkSpawner>();
    }

	public void OnReset()
	{
	    for (int i = 0; i < _chunkSpawners.Length; i++)
	    {
	        _chunkSpawners[i].OnReset();
	    }
	}

    public void StartChunkSpawning()
    {
        for (int i = 0; i < _chunkSpawners.Length; i++)
        {
            _chunkSpawners[i].StartChunkSpawning();
        }
    }

    public void StopChunkSpawning()
    {
        for (int i = 0; i < _chunkSpawners.Length; i++)
        {
            _chunkSpawners[i].StopChunkSpawning();
        }
    }
}
