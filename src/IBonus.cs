using UnityEngine;

/// <summary>
/// A pickup that changes the player while it lasts.
/// </summary>
public interface IBonus
{
    void ApplyBonus(Transform target);
    void RemoveBonus();
}
