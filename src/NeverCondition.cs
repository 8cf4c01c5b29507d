using UnityEngine;

// ReSharper disable once RedundantExtendsListEntry
public class NeverCondition : Condition { }
