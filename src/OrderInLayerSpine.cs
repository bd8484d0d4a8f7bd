/*
 * Each frame sets the MeshRenderer's sorting order from the negated y, times 100, of target, or of
 * the parent when target is unset.
 */
using UnityEngine;

public class OrderInLayerSpine : MonoBehaviour {
    private MeshRenderer render;

    public Transform target;

    // Use this for initialization
    void Start () {
        render = GetComponent<MeshRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        OrderZIndex();
    }

    public void OrderZIndex()
    {
        if (render != null)
        {
            if (target != null)
            {
                // Lower objects draw on top: y=1.25 gives order -125, and y=-0.5 gives 50.
                float y = target.position.y * 100;
                y = -y;
                render.sortingOrder = (int)y;
            }
            else
            {
                float y = transform.parent.position.y * 100;
                y = -y;
                render.sortingOrder = (int)y;
            }
        }
    }
}
