/*
 * Account sign-out popup that asks the player to type their nickname. Each input change compares
 * the text case-insensitively with the stored nickname and shows the ok or no icon. The sign-out
 * button either flashes a fading warning or, on a match, clears the saved account data, resets the
 * user and data managers, and loads the loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignOutPanel : CommonPopupPanel
{

    string input_string;
    string compare_string;

    public GameObject icon_ok;
    public GameObject icon_no;

    public Text impossibleMsg;

    Coroutine colorChangerCoroutine;
    bool isOk = false;

    public override void OpenPopup(object param1 = null)
    {
        base.OpenPopup();
        icon_ok.SetActive(false);
        icon_no.SetActive(false);
        impossibleMsg.color = new Color(impossibleMsg.color.r, impossibleMsg.color.g, impossibleMsg.color.b, 0);
        // Captured when the popup opens; CheckValue compares each input against it.
        compare_string = DataManager.instance.userData.nick_name;
    }

    public override void ClosePopup(bool isDestroy) { 
        base.ClosePopup(isDestroy);
    }

    public void OnBtnSelect_SignoutRun()
    {
        if(isOk == false)
        {
            // Each press restarts the fade from full alpha, so two fades never run at once.
            if(colorChangerCoroutine != null)
            {
                StopCoroutine(colorChangerCoroutine);
            }
            
            impossibleMsg.color = new Color(impossibleMsg.color.r, impossibleMsg.color.g, impossibleMsg.color.b, 1.0f);
            colorChangerCoroutine = StartCoroutine(ColorChanger());
            return;
        }

        // The account ids are cleared before the saved data is deleted and the user data is
        // reinitialized.
        DataManager.instance.userData.account_id = string.Empty;

        DataManager.instance.userData.facebook_id = string.Empty;
        DataManager.instance.userData.google_id = string.Empty;
        Util.ES2Delete("");

        DataManager.instance.userData.InitUserData();

        DataManager.instance.ReInitData();
        
        GameSceneManager.LoadScene(GameSceneManager.TYPE.LOADING);
    }

    IEnumerator ColorChanger()
    {
        // Holds the warning for one second, then scales its alpha by 0.9 per frame; starting from
        // 1 it drops below 0.01 after 44 frames.
        yield return new WaitForSeconds(1.0f);
        while (impossibleMsg.color.a > 0.01f)
        {
            impossibleMsg.color = new Color(impossibleMsg.color.r, impossibleMsg.color.g, impossibleMsg.color.b, impossibleMsg.color.a * 0.9f);
            yield return null;
        }


    }

    public void OnValueChange(string val)
    {
        isOk = CheckValue(val);

        // A match also cancels any fade and hides the warning at once; a mismatch leaves the
        // warning as it is.
        if (isOk)
        {
            if(colorChangerCoroutine != null)
            {
                StopCoroutine(colorChangerCoroutine);
            }

            impossibleMsg.color = new Color(impossibleMsg.color.r, impossibleMsg.color.g, impossibleMsg.color.b, 0);
        }
    }

    bool CheckValue(string val)
    {
        input_string = val;

        // Null or empty input hides both icons and counts as no match.
        if (val == null || val.Length == 0) {
            icon_ok.SetActive(false);
            icon_no.SetActive(false);
            return false;
        }

        // Both sides are upper-cased before comparing, so "Penguin" matches "penguin".
        if(input_string.ToUpper().CompareTo(compare_string.ToUpper()) == 0) {
            icon_ok.SetActive(true);
            icon_no.SetActive(false);
            return true;
        }

        icon_no.SetActive(true);
        icon_ok.SetActive(false);
        return false;
    }
}
