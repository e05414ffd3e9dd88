/*
 * Moves the player forward along z by speed each frame while isMoving is set, with one lane step
 * per arrow key. On trigger contact, a bonus is applied and remembered, and a prop tagged Prop is
 * parented to the player and listed. A counter stops the run, removes any held bonus and takes the
 * props for counting. Move resumes the run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public float speed = 10f;
    // The distance between two of the three lanes (left, centre, right).
    public float laneWidth = 2f;
    public bool isMoving;
    // The props that ride on the player until a counter takes them.
    public List<Transform> props = new List<Transform>();
    [SerializeField] private Animator anim;

    private IBonus bonus;

    void Update()
    {
        if (!isMoving)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            ChangeLane(-1);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            ChangeLane(1);
        }
        transform.localPosition += Vector3.forward * speed * Time.deltaTime;
    }

    void ChangeLane(int direction)
    {
        Vector3 position = transform.localPosition;
        // This clamp keeps the player within one lane of centre. At x = 2 with laneWidth 2, a
        // right press gives 4, which is clamped back to 2.
        position.x = System.Math.Clamp(position.x + direction * laneWidth, -laneWidth, laneWidth);
        transform.localPosition = position;
    }

    // The one trigger handler: what the player touched decides what happens.
    void OnTriggerEnter(Collider other)
    {
        IBonus touchedBonus = other.GetComponent<IBonus>();
        ScoreCounter counter = other.GetComponent<ScoreCounter>();
        // The tests run in this order, so an object with an IBonus never counts as a prop or
        // counter, and a tagged prop never counts as a counter.
        if (touchedBonus != null)
        {
            bonus = touchedBonus;
            bonus.ApplyBonus(transform);
            SoundManager.Instance.Bonus();
        }
        else if (other.tag == "Prop")
        {
            SoundManager.Instance.PropHit();
            other.transform.SetParent(transform);
            props.Add(other.transform);
        }
        else if (counter != null)
        {
            isMoving = false;
            if (bonus != null)
            {
                bonus.RemoveBonus();
                bonus = null;
            }
            counter.CountProps(this);
        }
    }

    public void Move()
    {
        isMoving = true;
    }

    public void EnterTunnel()
    {
        anim.SetTrigger("EnterTunnel");
    }
}
