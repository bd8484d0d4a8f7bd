/*
 * A popup that opens on Start and shows information on the next igloo level, or a max-level panel
 * once the user's igloo level reaches 11. The button handler closes the popup and, when a title
 * scene manager exists, opens the igloo store.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelIgloo : CommonPopupPanel 
{
    public List<IglooNode> list;
    public IglooNode info;
    public GameObject maxInfo;
    private bool _isInited = false;

    void Start()
    {
        OpenPopup();
        Init();
    }

    void Init()
    {
        // Repeated calls return early, so the list is not recreated.
        if (_isInited) return;

        list = new List<IglooNode>();
        _isInited = true;
        int igluoLevel = DataManager.instance.userData.igluLevel.GetValue();
        if (igluoLevel >= 11)
        {
            maxInfo.SetActive(true);
            info.gameObject.SetActive(false);
        }
        else
        {
            info.gameObject.SetActive(true);
            maxInfo.SetActive(false);
            // Shows the node for the following level; for example, level 4 shows level 5.
            info.SetNode(igluoLevel + 1);
        }
    }

    public void OnButtonGoSkinStore()
    {
        ClosePopup();

        if (TitleSceneManager.instance != null)
        {
            TitleSceneManager.instance.OnBtnSelect_StoreIgloo();
        }
    }
}
