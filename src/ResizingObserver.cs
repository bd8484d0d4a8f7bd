/*
 * Tracks whether this object's trigger overlaps a collider tagged DIVING_AREA. The flag is set on
 * enter and stay and cleared on exit, and other code reads it.
 */
using UnityEngine;

public class ResizingObserver : MonoBehaviour
{
    public GameObject targetObject;
    [HideInInspector]
    public bool        isInDivingArea;

    public void OnTriggerEnter2D(Collider2D collision)
	{
		if ( collision.CompareTag("DIVING_AREA") )
		{
			isInDivingArea = true;
		}
	}

	public void OnTriggerStay2D(Collider2D collision)
	{
        if (collision.CompareTag("DIVING_AREA"))
        {
            isInDivingArea = true;
        }
	}

	public void OnTriggerExit2D(Collider2D collision)
	{
        // While this object's own collider is inactive or disabled, exits are ignored and the flag
        // keeps its last value.
        if (!GetComponent<Collider2D>().isActiveAndEnabled)
        {
            return;
        }

		if ( collision.CompareTag("DIVING_AREA") )
		{
			isInDivingArea = false;
		}
	}
}
