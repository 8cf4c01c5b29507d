/*
 * Lays chunks end to end along x, starting at this object's position, so that a row covers the
 * camera view. The linked list holds chunks from left to right. New chunks are appended while the
 * last one is still visible, and the first one is destroyed once it leaves the view. Visibility is
 * tested against frustum planes computed in OnReset, so OnReset must run before spawning starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChunkSpawner : MonoBehaviour
{
    [SerializeField] private ChunkProperties _startChunk;
	[SerializeField] private Camera _camera;
	
	private Plane[] _cameraPlanes;

	private LinkedList<ChunkProperties> _spawnedChunks;
	private Vector3 _chunkSpawnPos;
	private Vector3 _startPos;
	private bool _isSpawning;

    private ChunkProperties FirstChunk
    {
        get { return _spawnedChunks != null && _spawnedChunks.First != null ? _spawnedChunks.First.Value : null; }
    }
        
    private ChunkProperties LastChunk
    {
        get { return _spawnedChunks != null && _spawnedChunks.Last != null ? _spawnedChunks.Last.Value : null; }
    }

    private void Awake()
    {
        _spawnedChunks = new LinkedList<ChunkProperties>();

        if (_camera == null)
        {
            _camera = Camera.main;
        }
    }

    public void StartChunkSpawning()
    {
        _isSpawning = true;
        StartCoroutine(ChunkSpawnRoutine());
    }

    public void StopChunkSpawning()
    {
        _isSpawning = false;
        StopAllCoroutines();
        
        // Stopping also destroys every spawned chunk and empties the list.
        foreach (var chunkProps in _spawnedChunks)
        {
            Destroy(chunkProps.gameObject);
        }
        _spawnedChunks.Clear();
    }

    private IEnumerator ChunkSpawnRoutine()
    {
		while (_isSpawning)
		{
			// Appends one chunk per frame until the last chunk is out of view.
			while (LastChunk != null && IsChunkInWindow(LastChunk))
			{
				SpawnNextChunk();
				yield return null;
			}

			if (FirstChunk != null && !IsChunkInWindow(FirstChunk))
			{
				Destroy(FirstChunk.gameObject);
				_spawnedChunks.RemoveFirst();
			}

			yield return null;
		}
	}

    public void SpawnInitialChunks()
    {
		_chunkSpawnPos = transform.position;
        
		SpawnChunk(_startChunk);
		int spawnedCount = 0;
		while (IsChunkInWindow(LastChunk))
		{
            SpawnNextChunk();
			spawnedCount++;

		    // Caps the initial fill at 51 chunks after the start chunk.
		    if (spawnedCount > 50)
		    {
		        Debug.LogError("More than 50 inital chunks spawned, this can't be right!", this);
                break;
            }
		}
    }

	public void OnReset()
	{
		CreateCameraPlanes();
        StopChunkSpawning();
        SpawnInitialChunks();
	}

	private void CreateCameraPlanes()
	{
		_cameraPlanes = GeometryUtility.CalculateFrustumPlanes(_camera);
		// In Unity's plane order (left, right, bottom, top, near, far), these push bottom and top
		// far out, so mainly the horizontal position limits the test.
		_cameraPlanes[2].distance = 100000;
		_cameraPlanes[3].distance = 100000;
	}

	private void UpdateCameraPlanes()
	{
		// Only the left and right planes are moved to the camera's current position, keeping their
		// normals from OnReset. The window therefore follows camera movement but not rotation.
		for (int i = 0; i < 2; ++i)
		{
			_cameraPlanes[i].SetNormalAndPosition(_cameraPlanes[i].normal, _camera.transform.position);
		}
	}

	private bool IsChunkInWindow(ChunkProperties chunk)
    {
        var bounds = chunk.Bounds;
		UpdateCameraPlanes();
		return GeometryUtility.TestPlanesAABB(_cameraPlanes, bounds);
    }

	private void SpawnNextChunk()
	{
		if (LastChunk != null)
		{
		    SpawnChunk(LastChunk.GetNextChunk());
		}
	}

	private void SpawnChunk(ChunkProperties chunk)
	{
		ChunkProperties newChunk = Instantiate(chunk, _chunkSpawnPos, Quaternion.identity) as ChunkProperties;
		// SetParent keeps the world position the chunk was created at.
		newChunk.transform.SetParent(this.transform, true);

		// The next spawn position advances by this chunk's width, so the chunks butt against each
		// other.
		_chunkSpawnPos.x += newChunk.Width;

		_spawnedChunks.AddLast(newChunk);
	}
}
