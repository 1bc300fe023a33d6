/*
 * Plays a flipbook animation by moving the main texture's offset across a grid of _uvTieX by
 * _uvTieY frames, at _fps frames per second since the level loaded.
 */
using UnityEngine;

public class SpriteSheet : MonoBehaviour {

	public int _uvTieX = 1;
	public int _uvTieY = 1;
	public int _fps = 10;
	Vector2 _size;
	Renderer _myRenderer;
	int _lastIndex = -1;

	void Start ()
	{
		_size = new Vector2(1f / _uvTieX,1f/_uvTieY);
		_myRenderer = GetComponent<Renderer>();
		if (_myRenderer == null)
		{
			enabled = false;
		}
	}

	void Update ()
	{
		// For example, with a 4×2 grid at 10 fps and 1.25 s: 12 % 8 = 4, so indexX is 0, indexY is
		// 1, and the offset is (0, 1-0.5-0.5 = 0).
		int i = (int)(Time.timeSinceLevelLoad*_fps)%(_uvTieX*_uvTieY);

		if (i != _lastIndex)
		{
			int indexX = i % _uvTieX;
			int indexY = 0;
			if(_uvTieX == 1)
			{
				indexY = i % _uvTieY;
			}
			else
			{
				indexY = i / _uvTieX;
			}

			// Rows are counted down from the top of the texture, because UV space starts at the
			// bottom.
			Vector2 offset = new Vector2 (indexX * _size.x, 1 - _size.y - indexY * _size.y);
	  
			_myRenderer.material.SetTextureOffset ("_MainTex", offset);
			_myRenderer.material.SetTextureScale ("_MainTex", _size);
			_lastIndex = i;
		}
	}
}
