/*
 * Picks one child action at random, weighted by each pair's Weight, and runs it on the plain or
 * token path.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomAction : BaseAction
{
    #region Fields
    [SerializeField] private List<RandomPair> _randomPairs;
    private List<int> _lookupTable;
    #endregion

    #region Methods

    void OnEnable()
    {
        // Builds a table with each pair's index repeated once per unit of weight; weights 1 and 3
        // give [0, 1, 1, 1], so the second index fills three of four slots and a zero weight gets
        // none.
        _lookupTable = new List<int>(_randomPairs.Count);

        for(int i = 0 ; i < _randomPairs.Count; i++)
        {
            var pair = _randomPairs[i];

            for (int j = 0; j < pair.Weight; j++)
            {
                _lookupTable.Add(i);
            }
        }
    }

    public override void PerformCheckedAction(GameObject sourceGameObject,
        GameObject targetGameObject)
    {
        var index = _lookupTable.PickElement();
        _randomPairs[index].Action.PerformAction(sourceGameObject, targetGameObject);
    }

    public override ActionToken PerformCheckedActionWithToken(GameObject sourceGameObject, GameObject targetGameObject)
    {
        var index = _lookupTable.PickElement();
        return _randomPairs[index].Action.PerformActionWithToken(sourceGameObject,
           targetGameObject);
    }

    #endregion
}
