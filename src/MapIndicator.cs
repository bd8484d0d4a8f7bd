/*
 * Draws one page dot per map page and highlights the current page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapIndicator : MonoBehaviour
{

    public GameObject prefIndicator;
    private List<Image> indicatorList;

    void Awake()
    {
        // The template stays hidden and only its clones are shown.
        prefIndicator.SetActive(false);
    }

    public void SetData(int totalPage, int currentPage)
    {
        // Dots are built only on the first call; later calls, even with a different totalPage,
        // only move the highlight.
        if(indicatorList != null && indicatorList.Count > 0)
        {
            SetActivePage(currentPage);
            return;
        }

        indicatorList = new List<Image>();

        for (int i = 0; i < totalPage; i++)
        {
            GameObject go = GameObject.Instantiate(prefIndicator) as GameObject;
            go.SetActive(true);
            go.transform.SetParent(this.transform);
            go.transform.localScale = Vector3.one;

            indicatorList.Add(go.GetComponent<Image>());
        }

        SetActivePage(currentPage);
    }

    public void SetActivePage(int currentPage)
    {
        for (int i = 0; i < indicatorList.Count; i++)
        {
             // currentPage is 1-based, so page 1 lights dot 0; a page outside the range leaves
             // every dot dimmed.
             if (i == currentPage - 1)
            {
                indicatorList[i].color = Color.white;
                indicatorList[i].transform.localScale = new Vector3(1.1f,1.1f,1f);
            }
            else
            {
                indicatorList[i].color = new Color(1f,1f,1f,0.5f);
                indicatorList[i].transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            }
        }
    }
}
