/*
 * Base for shop tab pages: subclasses fill the scroll content through Init and may run a coroutine
 * held in itemAddCoroutine, which CloseTab stops after hiding the tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopTab : MonoBehaviour {

    public ScrollRect scrollRect;
    protected ShopPanel shopPanel;

    public Action buyCompleteHandler;

    public Coroutine itemAddCoroutine;

	// Use this for initialization
	void Start () {
        GameManager.instance.SetDragThreshold();
	}

    public virtual void ClearItemList()
    {
        // 자식 개체 제거
        for (int i = this.scrollRect.content.childCount - 1; i >= 0 ; i--)
        {
            // Walking backwards keeps indices valid while DestroyImmediate removes each child at
            // once.
            DestroyImmediate(this.scrollRect.content.GetChild(i).gameObject);
        }
    }

    public virtual void Init(int tab)
    {

    }

    public virtual void OpenTab()
    {
        gameObject.SetActive(true);
    }

    public virtual void CloseTab()
    {
        gameObject.SetActive(false);

        if(itemAddCoroutine != null)
        {
            StopCoroutine(itemAddCoroutine);
        }
    }
}
