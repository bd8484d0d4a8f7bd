/*
 * Igloo skin shop popup. It switches among three tab pages and keeps the IglooSkinNode list found
 * by tag, so all skins of a part can be cleared together; it also opens the buy popup for a node.
 * A static instance and the isOpened flag let other code reach the open shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopIgloo : CommonPopupPanel {

    public GameObject[] tabContent;
    public Image[] tabImage;

    public Sprite sprOnTab;
    public Sprite sprOffTab;

    public IglooSkinNode[] skinNodes;

    /// <summary>
    /// Set in OpenPopup and cleared in both ClosePopup overloads and in DestroyPopup.
    /// </summary>
    public static bool isOpened = false;

    public static ShopIgloo _instance = null;
    public static ShopIgloo instance
    {
        get { return _instance; }
    }

    public GameObject prefBuyPopup;

    void Awake()
    {
        // The last ShopIgloo to wake becomes the instance.
        _instance = this;
    }

    void Start() {
        // A zero sizeDelta makes the rect match its anchors.
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        if (GameManager.instance.iPhoneX == true) {
            transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        }

        AudioManager.instance.Play("SOUND_EF_POPUP");

        // FindGameObjectsWithTag returns active objects only, so the list holds the skin nodes
        // that are active when Start runs. It is built before OnTab hides the other pages.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("PRODUCT_SKIN");
        skinNodes = new IglooSkinNode[objs.Length];
        for(int i = 0; i<objs.Length; i++)
        {
            skinNodes[i] = objs[i].GetComponent<IglooSkinNode>();
        }

        OnTab(0);
    }

    public override void OpenPopup( object param1 = null )
    {
        isOpened = true;
        base.OpenPopup( param1 );
    }

    public override void DestroyPopup() {
        isOpened = false;
        base.DestroyPopup();
    }

    public override void ClosePopup() {
        isOpened = false;

        if( TitleSceneManager.instance != null ) {
            // Only the parameterless close refreshes the title igloo.
            TitleSceneManager.instance.iglu.UpdateContent();
        }

        base.ClosePopup();
    }
    public override void ClosePopup( bool isDestroy ) {
        isOpened = false;
        base.ClosePopup( isDestroy );
    }

    public void OnTab(int inxTab)
    {
        SetTabsprite(inxTab);
        // Indices other than 0, 1 and 2 leave the pages unchanged, and SetTabsprite follows the
        // same rule for the tab images.
        switch(inxTab)
        {
            case 0:
                tabContent[0].SetActive(true);
                tabContent[1].SetActive(false);
                tabContent[2].SetActive(false);
                break;
            case 1:
                tabContent[0].SetActive(false);
                tabContent[1].SetActive(true);
                tabContent[2].SetActive(false);
                break;
            case 2:
                tabContent[0].SetActive(false);
                tabContent[1].SetActive(false);
                tabContent[2].SetActive(true);
                break;
        }
    }

    public void SetTabsprite(int inxTab)
    {
        switch(inxTab)
        {
            case 0:
                tabImage[0].sprite = sprOnTab;
                tabImage[1].sprite = sprOffTab;
                tabImage[2].sprite = sprOffTab;
                break;
            case 1:
                tabImage[0].sprite = sprOffTab;
                tabImage[1].sprite = sprOnTab;
                tabImage[2].sprite = sprOffTab;
                break;
            case 2:
                tabImage[0].sprite = sprOffTab;
                tabImage[1].sprite = sprOffTab;
                tabImage[2].sprite = sprOnTab;
                break;
        }
    }
    
    /// <summary>
    /// Clears both the data flag and the check mark of every listed node with this part, without
    /// saving. IglooSkinNode saves after it sets the new state.
    /// </summary>
    public void SetUnUsePart(int part)
    {
        for (int i = 0; i < skinNodes.Length; i++)
        {
            if(skinNodes[i].skinData.part == part)
            {
                skinNodes[i].skinData.used = false;
                skinNodes[i].SetUse(false);
            }
        }
    }

    public void ShowBuyPopup( IglooSkin skinData, Sprite spr, System.Action< bool > action ) {
        GameObject objPopup = PopupUtil.LoadPopup( prefBuyPopup );
        PopupIglooStoreBuy p = objPopup.GetComponent<PopupIglooStoreBuy>();
        // Without a PopupIglooStoreBuy component, the action is never called.
        if( p != null ) {
            p.Open( skinData, spr, action );
        }
    }
}
