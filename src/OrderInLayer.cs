using UnityEngine;

public class OrderInLayer : MonoBehaviour {
    private SpriteRenderer render;

    // Use this for initialization
    void Start () {
        render = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        OrderZIndex();
    }

    public void OrderZIndex()
    {
        if (render != null)
        {
            // Higher parents draw behind lower ones: y = 1.5 gives order -150, y = -2 gives 200.
            // Needs a parent transform, and sortingOrder is limited to about ±32767.
            float y = transform.parent.position.y * 100;
            y = -y;
            render.sortingOrder = (int) y;
        }
    }
}
