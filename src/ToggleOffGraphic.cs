/*
 * Shows a separate graphic while a Toggle is off and hides it while the Toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleOffGraphic : MonoBehaviour
{
	public Graphic offGraphic;

	private void Awake()
	{
		var toggle = GetComponent<Toggle>();

		toggle.onValueChanged.AddListener(OnValueChanged);
		// The initial state is read from the toggle, because the listener fires only on later changes.
		OnValueChanged(toggle.isOn);
	}

	private void OnDestroy()
	{
		GetComponent<Toggle>().onValueChanged.RemoveListener(OnValueChanged);
	}

	private void OnValueChanged(bool value)
	{
		if( offGraphic != null )
		{
			offGraphic.enabled = !value;
		}
	}
}
