/*
 * A trigger under a SlideArea that, outside a goal, calls ExitSliding when the hero enters or
 * leaves it. It sets the hero's isOnSlideExitArea to true on entry and false on exit.
 */
using UnityEngine;

public class SlideAreaEndChecker : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D _collision)
    {
        if(_collision.CompareTag("HERO"))
        {
            // Once the goal is entered, the trigger disables its own collider and destroys each
            // child that has a Collider2D. It then returns without ending the slide.
            if(PlayManager.instance.hero.isGoalEnter)
            {
                GetComponent<Collider2D>().enabled = false;

                for (int i = transform.childCount - 1; i >= 0; i--)
                {
                    var child = transform.GetChild(i);
                    if (child != null)
                    {
                        if (child.GetComponent<Collider2D>() != null)
                        {
                            Destroy(child.gameObject);
                        }
                    }
                }

                return;
            }

            transform.parent.GetComponent<SlideArea>().ExitSliding();
            PlayManager.instance.hero.isOnSlideExitArea = true;
        }
    }

    public void OnTriggerExit2D(Collider2D _collision)
    {
        // Ignores exits that fire after the goal branch disabled this collider.
        if(!GetComponent<Collider2D>().isActiveAndEnabled)
        {
            return;
        }

        if(_collision.CompareTag("HERO"))
        {
            if(PlayManager.instance.hero.isGoalEnter)
            {
                return;
            }

            transform.parent.GetComponent<SlideArea>().ExitSliding();
            PlayManager.instance.hero.isOnSlideExitArea = false;
        }
    }
}
