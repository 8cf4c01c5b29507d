using UnityEngine;

/// <summary>
/// Every humdinger has a set of properties that determine how they are displayed in the workshop, how many they cost and a handle to the prefab containing the actual humdinger
/// </summary>

public class HumdingerProperties : ScriptableObject, IArchivable
{
    [ResourceSelect("Humdingers/", "*.prefab")]
    public string PrefabName;
    public string Name;
    public string Description;
    public Category Category;
    public int CoinCost;
    public int GemCost;
    public bool IsPurchased;

    public CarFixturePoint FixturePoint = CarFixturePoint.FixtureTail;

    [Range(1f, 3f)]
    public int Level = 1;

    public string CarAnimationJoint = string.Empty;

    #region Public properties

    /// <summary>
    /// Returns the name of the fixture point instead of the enum value
    /// </summary>
    public string FixturePointName
    {
        get
        {
            return FixturePoint.ToString();
        }
    }

    #endregion

    #region IArchivable

    public void Archive(Archive archive)
    {
        archive.Add(ref IsPurchased);
    }

    #endregion
}
