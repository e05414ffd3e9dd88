using UnityEngine;

public class SizeUpBonus : MonoBehaviour, IBonus
{
    Vector3 startSize;
    Vector3 bonusSize;
    Vector3 wantedSize;

    Transform myTarget;
    Collider myCollider;

    public float maxSize = 1.2f;
    public float applySpeed = 0.05f;

    void Awake()
    {
        myCollider = GetComponent<Collider>();
        // The target returns to unit scale when the bonus ends, not to the scale it had before.
        startSize = Vector3.one;
    }

    void Update()
    {
        if (myTarget != null)
        {
            // Each frame covers 5% of the remaining gap, e.g. from 1 it moves to 1.01 toward a maxSize of 1.2.
            // The rate follows the frame rate and ignores Time.timeScale.
            myTarget.localScale = Vector3.Lerp(myTarget.localScale, wantedSize, applySpeed);
        }
    }

    public void ApplyBonus(Transform target)
    {
        myTarget = target;
        bonusSize = (startSize * maxSize);
        // The pickup can't trigger again, and hiding its children removes its visuals while this
        // script keeps scaling the target.
        myCollider.enabled = false;

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        wantedSize = bonusSize;
    }

    public void RemoveBonus()
    {
        // The object lives 5 more seconds so Update can shrink the target back.
        wantedSize = startSize;

        // destroy this object so it is removed from the scene
        Destroy(gameObject, 5);
    }
}
