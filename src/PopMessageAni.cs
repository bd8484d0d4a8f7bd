/*
 * Relays animation callbacks from an anchor child to the PopMessage on its direct parent.
 */
using UnityEngine;

public class PopMessageAni : MonoBehaviour
{

    public void OpenComplete()
    {
        transform.parent.GetComponent<PopMessage>().OpenComplete();
    }

    public void CloseComplete()
    {
        transform.parent.GetComponent<PopMessage>().CloseComplete();
    }
}
