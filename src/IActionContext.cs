/*
 * Gives an action a target object and a way to perform an action from a source object.
 */
using UnityEngine;

public interface IActionContext
{
    GameObject TargetObject { get; }

    void PerformAction(BaseAction action, GameObject sourceGameObject);
}
