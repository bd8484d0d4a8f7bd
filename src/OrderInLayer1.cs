/*
 * Sets the sorting order of every Renderer and Canvas in an object's hierarchy, including the
 * object itself. At start it uses a base value plus an offset derived from z; the instance
 * setLayer and the static SetLayer apply a fixed value instead.
 */
using UnityEngine;

public class OrderInLayer1 : MonoBehaviour
{
    public int             m_orderInLayer = 11;
    private int            m_orderInLayerTemp;
    
    // Use this for initialization
    void Start () {
        // The base is multiplied by 100, and 100 - z*10 is added after truncation: the default 11
        // at z=2 gives 1100 + 80 = 1180.
        m_orderInLayer *= 100;
       
        m_orderInLayer += (int) (100 - this.transform.position.z * 10);
        // m_orderInLayerTemp starts at 0, so the walk is skipped only when the computed order is
        // exactly 0.
        if ( m_orderInLayer != m_orderInLayerTemp )
        {
            m_orderInLayerTemp = m_orderInLayer;
            // GetComponentsInChildren includes this object's own Transform and, by default, only
            // active children.
            Transform[] transformlist = this.GetComponentsInChildren<Transform>();
            foreach ( Transform t in transformlist )
            {
                if (t.GetComponent<Renderer>() != null)
                {
                    t.GetComponent<Renderer>().sortingOrder = m_orderInLayer;
                }

                Canvas c = t.gameObject.GetComponent<Canvas>();
                if (c != null)
                {
                    c.sortingOrder = m_orderInLayer;
                }
            }
        }
    }

    /// <summary>
    /// Walks the hierarchy the same way Start does, but with an exact value and no depth offset;
    /// SetLayer below does the same for any object.
    /// </summary>
    public void setLayer(int _layer)
    {
        Transform[] transformlist = this.GetComponentsInChildren<Transform>();
        foreach (Transform t in transformlist)
        {
            if (t.GetComponent<Renderer>() != null)
            {
                t.GetComponent<Renderer>().sortingOrder = _layer;
            }

            Canvas c = t.gameObject.GetComponent<Canvas>();
            if (c != null)
            {
                c.sortingOrder = _layer;
            }
        }
    }

    // 오브젝트의 레이어를 변경한다.
    public static void SetLayer(GameObject obj, int layer)
    {
        Transform[] transformlist = obj.GetComponentsInChildren<Transform>();
        foreach (Transform t in transformlist)
        {
            if (t.GetComponent<Renderer>() != null)
            {
                t.GetComponent<Renderer>().sortingOrder = layer;
            }

            Canvas c = t.gameObject.GetComponent<Canvas>();
            if (c != null)
            {
                c.sortingOrder = layer;
            }
        }
    }

}
