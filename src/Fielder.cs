/*
 * Plays a fielder's diving animation at double speed when an object named Ball enters its trigger
 * collider.
 */
using UnityEngine;

public class Fielder : MonoBehaviour
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
    }
    
    void OnTriggerEnter(Collider other)
    {
        // Matches by exact object name, so a ball object with any other name triggers nothing.
        if(other.gameObject.name == "Ball")
        {
            TriggerJumpAnimation();
        }
    }

    void TriggerJumpAnimation()
    {
        if(animator!=null)
        {
            animator.speed = 2;
            animator.SetTrigger("DiveJump");
        }
        else
        {
            DebugUtils.Log("Animator not found");
        }
    }
}
