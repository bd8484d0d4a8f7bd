/*
 * Main shop popup. At start it stretches to its anchors, scales down on iPhone X, plays the popup
 * sound and hides the restore button. Opening may show the package panel, while every close or
 * destroy path hides it and clears isOpened. UpdateStoreButtons lets each store button refresh
 * itself.
 */
using UnityEngine;

public class ShopPanel : CommonPopupPanel
{
    public StorePackagePanel _storePackagePanel;
    public static bool isOpened = false;
    public StoreButton[] storeButtons;

    public GameObject _restoreButton;
    public static ShopPanel _instance = null;
    public static ShopPanel instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        if (GameManager.instance.iPhoneX == true)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        }
        
        AudioManager.instance.Play("SOUND_EF_POPUP");
        _restoreButton.SetActive(false);
    }

    public void UpdateStoreButtons()
    {
        for(int i = 0; i < storeButtons.Length; i++)
        {
            storeButtons[i].UpdateStoreButton();
        }
    }

    public override void OpenPopup(object param1 = null)
    {
        isOpened = true;
        base.OpenPopup(param1);

        _storePackagePanel.Close();

        // The package panel is closed first, then reopened when either package is unbought, so it
        // stays hidden only when both are owned.
        if (DataManager.instance.userData.is_all_in_one_package_purchased == false ||
            DataManager.instance.userData.is_starter_package_purchased == false)
        {
            _storePackagePanel.Open();
        }
    }

    public override void DestroyPopup() {
        isOpened = false;
        _storePackagePanel.Close();
        base.DestroyPopup();
    }

    public override void ClosePopup() {
        isOpened = false;
        _storePackagePanel.Close();
        // Only the parameterless close refreshes the title igloo.
        if( TitleSceneManager.instance != null ) {
            TitleSceneManager.instance.iglu.UpdateContent();
        }
        base.ClosePopup();
    }
    public override void ClosePopup( bool isDestroy ) {
        isOpened = false;
        _storePackagePanel.Close();
        base.ClosePopup( isDestroy );
    }


    public void OnBtnSelect_TermsView() {
        // The terms panel is loaded from resources and raised to the top canvas.
        Util.SetTopCanvas(PopupUtil.LoadPopup(ResourceTrey.ResourceTrey.Load<GameObject>("UI/Panel_Shop_Terms")));
    }
}
