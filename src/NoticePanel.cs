/*
 * Shows one server notice as an image or as scrolling text. SetData stores the notice and fills
 * the remaining-time label and the link button. Once OpenComplete runs, LoadContent fetches the
 * content from the folder for the current language, reusing a cached image file when one exists
 * and caching images it downloads. Images fade in from near-transparent. Closing stops any pending
 * download, checks the don't-see-again toggle, and calls GameManager.ShowNotice with the forceOpen
 * flag given to SetData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.IO;
using System;

public class NoticePanel : CommonPopupPanel {
    public Image notiImage;
    public Text notiText;
    public ScrollRect notiScrollRect;
    public Toggle dontSeeAgain;
    public Button btnLinkUrl;

    public GameObject remainTimeObj;
    public Text remainTimeText;

    private HttpData_NoticeData notiData;
    private Coroutine dataLoadCoroutine = null;
    /// <summary>
    /// Stored by SetData only so it can be handed back to GameManager.ShowNotice on close.
    /// </summary>
    private bool forceOpen;

    public override void OpenPopup(object param1 = null)
    {
        base.OpenPopup(null);
    }

    /// <summary>
    /// Returns true as soon as the file exists and loading has started; the sprite is set later,
    /// and only if loading produced one. False means there is no such file under
    /// persistentDataPath.
    /// </summary>
    bool LoadImage(string _filename, Image _targetImage)
    {
        string loadPath = Application.persistentDataPath + "/" + _filename;

        if (File.Exists(loadPath) == true)
        {
            // File is Exist.
            StartCoroutine(TextureLoader(loadPath, (result =>
            {
                if(result != null)
                {
                    _targetImage.sprite = result;
                    _targetImage.gameObject.SetActive(true);
                }
                else
                {
                    // File Load Failed.
                }
            })));
            return true;
        }

        return false;
    }

    IEnumerator TextureLoader(string url, Action<Sprite> handler)
    {
        WWW www = new WWW(url);
        // The 2x2 texture is a placeholder that is destroyed and replaced by the loaded texture.
        Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);

        yield return www;

        if (www.isDone == true)
        {
            Destroy(texture);
            texture = www.texture;
            www.Dispose();

            if(handler != null)
            {
                // The sprite covers the whole texture and has a centered pivot.
                handler(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
            }
        }
    }

    public void SetData(HttpData_NoticeData _data, bool _forceOpen = false)
    {
        notiData = _data;
        forceOpen = _forceOpen;

        // Remain Data
        if (notiData.end_date != notiData.start_date)
        {
            // The label appears only when the notice has distinct start and end dates, and the
            // countdown runs from the current UTC time to end_date.
            DateTime today = DateTime.UtcNow;
            TimeSpan diff = notiData.end_date - today;

            remainTimeObj.SetActive(true);

            string remain_time = string.Empty;

            // Only the largest nonzero unit is shown. Two days and five hours gives the day text
            // with 2, and zero days with three hours gives 3 hours. Anything under a minute,
            // including an end date already past, falls to the seconds text, which gets no number.
            if (diff.Days > 0)
            {
                remain_time = string.Format(TextLocalization.GetLocalText("REMAIN_TIME_DAY"), diff.Days.ToString());
            }
            else if (diff.Hours > 0)
            {
                remain_time = string.Format(TextLocalization.GetLocalText("REMAIN_TIME_HOURS"), diff.Hours.ToString());
            }
            else if (diff.Minutes > 0)
            {
                remain_time = string.Format(TextLocalization.GetLocalText("REMAIN_TIME_MINUTES"), diff.Minutes.ToString());
            }
            else
            {
                remain_time = string.Format(TextLocalization.GetLocalText("REMAIN_TIME_SECONDS"));
            }

            remainTimeText.font = TextLocalization.GetFont();
            remainTimeText.text = TextLocalization.GetLocalText("RACE_STATE_SEASON_ING") + " : " + remain_time;
        }
        else
        {
            remainTimeObj.SetActive(false);
        }

        // A link shorter than two characters counts as no link and hides the button.
        if (notiData.linked_url != null && notiData.linked_url.Length > 1)
        {
            btnLinkUrl.gameObject.SetActive(true);
        }
        else
        {
            btnLinkUrl.gameObject.SetActive(false);
        }
    }

    public override void OpenComplete()
    {
        base.OpenComplete();
        LoadContent();
    }

    void LoadContent()
    {
        if (notiData.image_url != null)
        {
            // Korean and Japanese read from folders named after their code; every other language
            // reads from EN/.
            string folderName = "EN/";
            switch (TextLocalization.GetCurLanguage())
            {
                case TextLocalization.LANGUAGE_CODE.KR:
                case TextLocalization.LANGUAGE_CODE.JP:
                    folderName = TextLocalization.GetCurLanguage().ToString() + "/";
                    break;
            }

            // The cache file sits under persistentDataPath and is keyed by server prefix, language
            // folder and file name, so each language keeps its own copy.
            string save_path = string.Format("{0}/{1}{2}{3}", Application.persistentDataPath, Define.server_prefix, folderName, notiData.notice_file_name);

            // Any file name that does not contain ".txt" is treated as an image.
            bool isImage = (notiData.notice_file_name.IndexOf(".txt") < 0);

            if (isImage == true)
            {
                // Read from Cache
                byte[] saveData = FileIO.LoadBinary<byte[]>(save_path);
                if (saveData != null)
                {
                    // LoadImage resizes the texture to the stored image, so 600x900 is only the
                    // starting size.
                    Texture2D lhTexture = new Texture2D(600, 900, TextureFormat.ARGB32, false);
                    lhTexture.LoadImage(saveData);

                    notiImage.sprite = lhTexture.ToSprite();
                    // Starting at alpha 0.05 lets ImageOpenCoroutine fade the image in.
                    notiImage.color = new Color(1.0f, 1.0f, 1.0f, 0.05f);
                    notiImage.gameObject.SetActive(true);
                    StartCoroutine(ImageOpenCoroutine());
                    // A cached image skips the download entirely. Text notices are never cached,
                    // so they are always downloaded.
                    return;
                }
            }

            // The language folder is inserted before the file name in the URL, so ".../notice.png"
            // with "KR/" becomes ".../KR/notice.png". Replace changes every occurrence of the
            // name.
            string filename = notiData.image_url.Replace(notiData.notice_file_name, folderName + notiData.notice_file_name);

            // Keeping this handle lets ClosePopup stop a request that is still in flight.
            dataLoadCoroutine = StartCoroutine(GameManager.instance.GetHttpCoroutine(filename, (www, isTimeout) =>
            {
                if (www != null)
                {
                    if (www.error == null)
                    {
                        if (isImage == true)
                        {
                            notiImage.sprite = www.texture.ToSprite();
                            notiImage.color = new Color(1.0f, 1.0f, 1.0f, 0.05f);
                            notiImage.gameObject.SetActive(true);
                            StartCoroutine(ImageOpenCoroutine());

                            // Save Cache
                            FileIO.SaveBinary<byte[]>(www.texture.EncodeToPNG(), save_path);
                        }
                        else
                        {
                            notiText.text = www.text;
                            notiScrollRect.gameObject.SetActive(true);
                            // The content only grows to fit the text and never shrinks; it is then
                            // placed at y -100.
                            if (notiScrollRect.content.rect.height < notiText.preferredHeight)
                            {
                                notiScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, notiText.preferredHeight);
                            }
                            notiScrollRect.content.anchoredPosition = new Vector2(0, -100f);
                        }
                    }
                    else
                    {
                        EFDebug.LogError("WWW Error : ", www.error);
                    }
                }
                else
                {
                    EFDebug.LogError("WWW Error : www is null.");
                }

                // Cleared in every outcome so that ClosePopup does not stop a coroutine that has
                // already finished.
                dataLoadCoroutine = null;
            }, 10f));
        }
    }

    IEnumerator ImageOpenCoroutine()
    {
        // Alpha is multiplied by 1.6 each frame and capped at 1, so from 0.05 it reaches full in
        // seven frames (0.08, 0.128, 0.205, 0.328, 0.524, 0.839, 1). The starting alpha must be
        // above zero, because zero would never grow.
        float a = notiImage.color.a;
        while (a < 1.0f)
        {
            a *= 1.6f;
            if (a > 1.0f)
            {
                a = 1.0f;
            }
            notiImage.color = new Color(notiImage.color.r, notiImage.color.g, notiImage.color.b, a);
            yield return null;
        }
    }

    public override void ClosePopup(bool isDestroy)
    {
        if (dataLoadCoroutine != null)
        {
            StopCoroutine(dataLoadCoroutine);
        }

        // The toggle is read at close, so only its final state matters.
        if (dontSeeAgain.isOn == true)
        {
            DontSeeAgainChecked();
        }

        base.ClosePopup(isDestroy);
        // Runs after base.ClosePopup and passes back the forceOpen value from SetData.
        GameManager.instance.ShowNotice(forceOpen);
    }

    public void OnBtnSelect_DontSeeAgain(bool isOn)
    {
        // ToShortDateString uses the date format of the current culture.
        string timeStamp = DateTime.UtcNow.ToShortDateString();

        // Saves today's UTC date together with the notice id under "notice_data", then closes the
        // panel with destroy requested.
        Util.ES2Save<string>("notice_data", notiData.id.ToString(), timeStamp);
        ClosePopup(true);
    }

    public void OnBtnSelect_NoticeView()
    {
        Application.OpenURL(notiData.linked_url);
    }

    void DontSeeAgainChecked()
    {

    }
}
