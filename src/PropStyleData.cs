using UnityEngine;

/// <summary>
/// The props' style, set on the GameManager in the inspector; nothing reads it yet.
/// </summary>
public class PropStyleData : ScriptableObject
{
}
