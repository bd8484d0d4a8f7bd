/*
 * Lets a child object rebuild or remove its parent SlideArea's generated start, middle and end
 * pieces.
 */
using UnityEngine;

public class SlideAreaSizeController : MonoBehaviour
{
    public void ApplyArea()
    {
        transform.parent.GetComponent<SlideArea>().DeleteArea();
        transform.parent.GetComponent<SlideArea>().ApplyArea();
    }

    public void DeleteArea()
    {
        transform.parent.GetComponent<SlideArea>().DeleteArea();
    }
}
