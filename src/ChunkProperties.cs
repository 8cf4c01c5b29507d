/*
 * Describes one level chunk: its width, its world bounds and which chunks may follow it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChunkProperties : MonoBehaviour
{
	[SerializeField] private float _width = 100.0f;
	[SerializeField] private List<ChunkProperties> _nextChunks;
	[SerializeField] private Renderer _rendererForBounds;
	[SerializeField] private bool _overrideWidth = false;

	private Bounds _bounds;

	public Bounds Bounds
	{
		get { return _bounds; }
	}

	public float Width
	{
		get
		{
			// The width comes from _width when overridden, and otherwise from the renderer's
			// current bounds.
			if (_overrideWidth)
			{
				return _width;
			}
			return _rendererForBounds.bounds.size.x;
		}
	}

	void OnValidate()
	{
		if (_overrideWidth)
		{
			// Overridden widths of 10 or less are set to 10 in the editor.
			if (_width <= 10f)
			{
				_width = 10f;
			}
		}
	}

	public void Awake()
	{
		if (_rendererForBounds == null)
		{
			Debug.LogError("_rendererForBounds is null!", this);
		}

		// Bounds are captured once, in world space, so they stay where the chunk was when Awake
		// ran.
		_bounds = _rendererForBounds.bounds;
		if (_overrideWidth)
		{
			// At x 200 with width 50, the box is centered at 225 and spans 200 to 250.
			var center = _bounds.center;
			center.x = transform.position.x + _width / 2;
			_bounds.center = center;

			var size = _bounds.size;
			size.x = _width;
			_bounds.size = size;
		}

	}

	public ChunkProperties GetNextChunk()
	{
		return _nextChunks.PickElement();
	}

	void OnDrawGizmosSelected()
	{
		if (_overrideWidth)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(transform.position, 10f);
			Gizmos.DrawRay(transform.position, new Vector3(_width, 0, 0));
		}
	}
}
