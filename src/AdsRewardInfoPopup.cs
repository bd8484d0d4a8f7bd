/*
 * Lists every ad reward as a row and marks each one as collected, current or not yet open, based
 * on the ad progress count. The first open builds the rows from a template and stores them. Later
 * opens only restyle the stored rows through Refresh. Both passes use the same rule: an index
 * below the count is collected, an equal index is current, and a higher index is not yet open.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdsRewardInfoPopup : CommonPopupPanel
{
    public GameObject grid;
    public GameObject prefAdsRewardInfo;
    /// <summary>
    /// Filled once on the first open; its order matches the order of the reward data.
    /// </summary>
    public List<AdsRewardInfo> list;

    /// <summary>
    /// Set on the first build so that later opens reuse the rows instead of adding duplicates.
    /// </summary>
    private bool _isInited = false;

    private void Awake()
    {
        // The template stays inactive so it never shows as a row itself; each clone is activated
        // after Instantiate.
        prefAdsRewardInfo.SetActive(false);
    }

    public override void OpenPopup(object param1 = null)
    {
        isDontDestroy = true;
        param = param1;
        anim = null;
        if (anim)
        {
            anim = GetComponent<Animator>();
        }
        
        isActive = true;
        gameObject.SetActive(true);
        // Init either builds or refreshes, so the row states follow the current ad count on every
        // open.
        Init();
    }

    private void Init()
    {
        if(_isInited)
        {
            Refresh();
            return;
        }

        list = new List<AdsRewardInfo>();
        _isInited = true;

        // Example: adCurrent 2 with five rewards gives rows 0 and 1 collected, row 2 current, and
        // rows 3 and 4 not yet open.
        int currentValue = AdsManager.instance.adCurrent;
        for(int i=0;i<AdsManager.instance.adsRewardData.Length;i++)
        {
            AdsReward reward = AdsManager.instance.adsRewardData[i];
            GameObject go = Instantiate<GameObject>(prefAdsRewardInfo);
            go.SetActive(true);
            go.transform.SetParent(grid.transform);
            // SetParent keeps the world scale by default, which can change the local scale under
            // the grid; copying the template's local scale undoes that.
            go.transform.localScale = prefAdsRewardInfo.transform.localScale;
            AdsRewardInfo info = go.GetComponent<AdsRewardInfo>();
            list.Add(info);
            // Init hides the check mark, and the SetType call below then sets the visuals for the
            // state.
            info.Init(reward);

            if(i<currentValue)
            {
                info.SetType(AdsRewardInfo.TYPE.ALREADY);
            }
            else if(i==currentValue)
            {
                info.SetType(AdsRewardInfo.TYPE.CURRENT);
            }
            else
            {
                info.SetType(AdsRewardInfo.TYPE.YET);
            }
        }
    }

    private void Refresh()
    {
        int currentValue = AdsManager.instance.adCurrent;
        // Walks only the rows built on the first open, so the row count stays as it was then.
        for (int i = 0; i < list.Count; i++)
        {
            AdsRewardInfo info = list[i];
            if (i < currentValue)
            {
                info.SetType(AdsRewardInfo.TYPE.ALREADY);
            }
            else if (i == currentValue)
            {
                info.SetType(AdsRewardInfo.TYPE.CURRENT);
            }
            else
            {
                info.SetType(AdsRewardInfo.TYPE.YET);
            }
        }
    }
}
