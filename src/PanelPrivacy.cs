/*
 * Privacy consent panel: ticking the check box enables the accept button, and accepting records
 * consent under "privacy" in privacy.dat through Util.ES2Save, then removes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPrivacy : MonoBehaviour {
    private bool isCheck;
    public GameObject imgCheck;
    public Button btnAccept;

    // Use this for initialization
    void Start () {
        // Accept stays disabled until the box is ticked.
        isCheck = false;
        imgCheck.SetActive(false);
        btnAccept.interactable = false;
    }

    public void OnButtonCheck()
    {
        if (isCheck)
        {
            isCheck = false;
            imgCheck.SetActive(false);
            btnAccept.interactable = false;
        }
        else
        {
            isCheck = true;
            imgCheck.SetActive(true);
            btnAccept.interactable = true;
        }
    }

    /// <summary>
    /// Consent is stored before the panel's GameObject is destroyed.
    /// </summary>
    public void OnButtonIACcept()
    {
        Util.ES2Save("privacy.dat", "privacy", true);
        Destroy(gameObject);
    }

    public void LinkPrivacy()
    {
        // Opens the policy text through Application.OpenURL.
        Application.OpenURL("https://s3.ap-northeast-2.amazonaws.com/synorio/privacy_eu.txt");
    }
}
