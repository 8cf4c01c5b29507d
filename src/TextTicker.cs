/*
 * Scrolls text as a row of identical Text copies that move at _speed per second, wrapping each
 * copy to the end of the row when it leaves on the left.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTicker : MonoBehaviour
{
	const float Padding = 10;

	[SerializeField]
	Text[] _texts;
	
	[SerializeField]
	Vector3 _speed;

	string _text;
	
	float _width;

	public string Text
	{
		get
		{
			return _text;
		}

		set
		{
			_text = " " + value;
			_width = 0;

			foreach(var text in _texts)
			{
				text.text = _text;
				text.transform.SetLocalPositionX(_width);
				_width += text.preferredWidth;
			}
		}
	}

	void Start()
	{
		for(var i = 0; i < _texts.Length; ++i)
		{
			var text = _texts[i];
			var fitter = text.gameObject.GetComponent<ContentSizeFitter>();
			fitter.enabled = true;
		}
	}

	void Update()
	{
		for(var i = 0; i < _texts.Length; ++i)
		{
			var text = _texts[i];
			text.transform.Translate(_speed * Time.deltaTime);

			// Once a copy's world x drops below minus half its preferred width, it jumps forward
			// by its width times the number of copies, which equals the row length when every copy
			// holds the same text.
			if(text.transform.position.x < -(text.preferredWidth/2))
			{
				text.transform.SetLocalPositionX(text.transform.localPosition.x + (text.preferredWidth * _texts.Length));
			}
		}
	}
}
