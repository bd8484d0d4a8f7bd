/*
 * Makes any collider tagged SEAL that enters this trigger call its Seal's Dive(false).
 */
using UnityEngine;

public class SlideAreaDiveChecker : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D _collision)
    {
        if(_collision.CompareTag("SEAL"))
        {
            Seal data = _collision.GetComponent<Seal>();
            data.Dive(false);
        }
    }
}
