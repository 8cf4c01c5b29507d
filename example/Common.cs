// Scene pieces that every scene uses (the GameController container ...).
using UnityEngine;

public static class Common
{
}
