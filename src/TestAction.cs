/*
 * Logs the serialized text with the target's name in rich-text markup each time it runs, ignoring
 * the source.
 */
using UnityEngine;

public class TestAction : BaseAction
{
    #region Fields
    [SerializeField]
    private string _testText;
    #endregion

    #region Methods
    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        Debug.Log(string.Format("<i>{1} effect</i>: <color=#fff>{0}</color>", _testText, targetGameObject.name));
    }
    #endregion
}
