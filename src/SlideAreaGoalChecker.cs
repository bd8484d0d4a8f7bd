/*
 * A trigger two levels below a SlideArea that acts only when that area is a goal. On the hero's
 * entry it starts the goal stop; on exit it ends it, keeping isOnSlideExitArea in step.
 */
using UnityEngine;

public class SlideAreaGoalChecker : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("HERO")
            && transform.parent.parent.GetComponent<SlideArea>().isGoal)
        {
            transform.parent.parent.GetComponent<SlideArea>().GoalEnter();

            PlayManager.instance.hero.isOnSlideExitArea = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // Ignores exits that fire while this collider is disabled or inactive.
        if(!GetComponent<Collider2D>().isActiveAndEnabled)
        {
            return;
        }

        if(collision.CompareTag("HERO"))
        {
            transform.parent.parent.GetComponent<SlideArea>().GoalExit();
            PlayManager.instance.hero.isOnSlideExitArea = false;
        }
    }
}
