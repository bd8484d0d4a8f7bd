using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

#if UNITY_IPHONE
#elif UNITY_ANDROID
using UnityEngine.Advertisements;
#endif

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdsScene : MonoBehaviour {

    string unitId = string.Empty;
    string fbPlacementId = string.Empty;

    [Header("Text:")]
    public Text title;
    public Text socialContext;

    
    public Text status;
    public Text InstallButtonText;

    [Header("Images:")]
    public Image panel;
    public Image coverImage;
    public Image iconImage;

    [Header("Buttons:")]
    public Button preLoadAdsButton;
    public Button loadAdsButton;
    public Button registerButton;
    public Button unRegisterButton;

    public Button backFrontButton;
    MVCampaign campaignForCurrentAdView;
    

    public Sprite IconImage { get; private set; }
    public Sprite CoverImage { get; private set; }


    // Use this for initialization
    void Start()
    {
        unitId = Mobvista.nativeMobInfo.adUnitId;
        fbPlacementId = Mobvista.nativeMobInfo.fb_placement_id;

        //注册事件
        MobvistaManager.onNativeLoadedEvent += onNativeLoadedEvent;
        MobvistaManager.onNativeFailedEvent += onNativeFailedEvent;
        MobvistaManager.onNativeDidClickEvent += onNativeDidClickEvent;
        MobvistaManager.onNativeLoggingImpressionEvent += onNativeLoggingImpressionEvent;
        MobvistaManager.onNativeRedirectionStartEvent += onNativeRedirectionStartEvent;
        MobvistaManager.onNativeRedirectionFinishedEvent += onNativeRedirectionFinishedEvent;


        Log("MVNativeAdsUnity Init");
    
    }


    void OnGUI() {
        if(CoverImage != null)
        {
            coverImage.sprite = CoverImage;
        }

        if (IconImage != null)
        {
            iconImage.sprite = IconImage;
        }
    }

    private MVCoverView.MVButton coverViewButtonForiOS;
	void DrwaMVButtonJustForiOS() { 

        float x = 0;
        float y = 0;
        float width = 605;
        float height = 428;


        var v = new Vector3(x, y);
        var v2 = new Vector2(width, height);

        coverViewButtonForiOS = new MVCoverView.MVButton();
        coverViewButtonForiOS.DrawMVButton(panel.transform, v, v2 , Color.clear);
        coverViewButtonForiOS.Touched = delegate (string campaign)
        {
             Log("coverViewButtonForiOS  Tapped");
        };
        
	}
    
    static TextureFormat imageFormatRGBA32() {
        return TextureFormat.RGBA32;
	}

	static TextureFormat imageFormatRGB24()
	{
        return TextureFormat.RGB24;
	}

	public System.Collections.IEnumerator LoadIconImage (string url)
	{
        if (url != null)
        {
            Texture2D texture = new Texture2D (4, 4, imageFormatRGBA32(), false);
            WWW www = new WWW(url);
            yield return www;
            www.LoadImageIntoTexture(texture);
            www.Dispose();
            if (texture) {
				if (IconImage != null) Destroy(IconImage.texture);
				IconImage = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
		}
	}

	public System.Collections.IEnumerator LoadCoverImage (string url)
	{
        if (url != null)
        {
            Texture2D texture = new Texture2D (4, 4, imageFormatRGB24(), false);
            WWW www = new WWW(url);
            yield return www;
            www.LoadImageIntoTexture(texture);
            www.Dispose();
            if (texture) {
				if (CoverImage != null) Destroy(CoverImage.texture);
				CoverImage = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
		}
	}


    public void PreloadNativeAds()
    {
        Mobvista.preRequestNativeAd(unitId, fbPlacementId, Mobvista.nativeMobInfo.adCategory.ToString(), Mobvista.nativeMobInfo.supportedTemplate);
    }


    public void LoadAd()
    {
        Mobvista.requestNativeAd (unitId);
    }


    public void RegisterUIView()
    {

        if (campaignForCurrentAdView != null)
        {
            Mobvista.registerViewNativeAd(
            unitId, 40, 60, 605, 428,
            campaignForCurrentAdView.index);
        }
      
    }


    public void UnRegisterUIView()
    {
        if (campaignForCurrentAdView != null)
        {
            Mobvista.unRegisterViewNativeAd(unitId, campaignForCurrentAdView.index);
        }
            
    }




    void onNativeLoadedEvent(string json)
    {
        MVCampaignArrayWrapper wrapper = JsonUtility.FromJson<MVCampaignArrayWrapper>(json);
        MVCampaign[] campaigns = wrapper.objects;
        MVCampaign campaign = null;

        if (campaigns.Length > 0)
        {
            campaign = campaigns[0];
            campaignForCurrentAdView = campaign;

            StartCoroutine(LoadIconImage(campaign.iconUrl));
            StartCoroutine(LoadCoverImage(campaign.imageUrl));

            title.text = campaign.appName;
            socialContext.text = campaign.appDesc;
            InstallButtonText.text = campaign.adCall;
        }

        Log("Ad loaded OK");
    }

    void onNativeFailedEvent(string errorMessage)
    {
        Log("AdLoadError :" + errorMessage);
    }
    

    void onNativeLoggingImpressionEvent(string adSource)
    {
        Log("onLoggingImpression adSource:" + adSource);
    }

    
    void onNativeDidClickEvent(string message)
    {
        MVCampaign wrapper = new MVCampaign();
        wrapper = JsonUtility.FromJson<MVCampaign>(message);

        if(wrapper != null)
        {
            Log("AdClick:" + wrapper.imageUrl);
        }

    }

    void onNativeRedirectionStartEvent(string message)
    {
        Log("StartRedirection:" + message);
    }


    void onNativeRedirectionFinishedEvent(string message)
    {
        Log("FinishRedirection:" + message);
    }

    void Log(string s)
    {
        s = "Log:  " + s;

        status.text = s;
        Debug.Log(s);
        
    }


    void RemoveAndroidCoverView()
    {	
        UnRegisterUIView();
    }



    public void NextScene(string sceneName)
    {
        MobvistaManager.onNativeLoadedEvent -= onNativeLoadedEvent;
        MobvistaManager.onNativeFailedEvent -= onNativeFailedEvent;
        MobvistaManager.onNativeDidClickEvent -= onNativeDidClickEvent;
        MobvistaManager.onNativeLoggingImpressionEvent -= onNativeLoggingImpressionEvent;
        MobvistaManager.onNativeRedirectionStartEvent -= onNativeRedirectionStartEvent;
        MobvistaManager.onNativeRedirectionFinishedEvent -= onNativeRedirectionFinishedEvent;


        RemoveAndroidCoverView();

        SceneManager.LoadScene(sceneName);
    }
}
