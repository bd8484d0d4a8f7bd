/*
 * Preferences scene: defaults are set up on load, and the buttons return to the previous scene or
 * restore the default values.
 */
using UnityEngine;

public class PreferenceScene : MonoBehaviour
{

    void Awake()
    {
        PreferenceManager.InitSetDefault();
    }

    public void OnBtnSelect_Back()
    {
        GameSceneManager.GoPreviewScene();
    }

    public void OnBtnSelect_SetDefaultValue()
    {
        PreferenceManager.SetDefaultValue();
    }
}
