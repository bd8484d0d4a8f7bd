/*
 * A bonus-zone mark that ends in one of two ways. A flag hit counts as success, and a removal with
 * no delay counts as failure. Either way it then fades out and destroys itself.
 */
using UnityEngine;
using LitJson;

public class BonusScoreMark : EventFlag
{
    public Sprite _spritePush;
    public SpriteRenderer _renderer;

    private bool isSuccess;

    void Start()
    {
    }

    public void RemoveMark( float delay = 0f)
    {
        // Once success is recorded, later removal calls such as the iceberg's trample return here,
        // so a cleared zone is never also counted as failed.
        if (isSuccess == true)
            return;

        if( delay > 0f)
        {
            isSuccess = true;
        }
        else
        {
            AudioManager.instance.Play("SOUND_EF_BONUSZONEFAIL");
            PlayManager.instance.AddBonusFailedCount();
        }

        PlayManager.instance.hero.curEventFlag = null;

        iTween.FadeTo(gameObject, iTween.Hash("amount", 0, "time", 0.5f, "easetype", "linear", "delay", delay));
        // With a delay of 1 the fade runs from 1 to 1.5 seconds, and the object is destroyed at
        // 1.5.
        Destroy(gameObject, 0.5f + delay);
    }

    public override void OnFlagOn()
    {
        RemoveMark(1f);
        AudioManager.instance.Play("SOUND_EF_BONUSZONECLEAR");
        GameObject fx = GameObject.Instantiate( FxManager.instance.prefFxFirework);
        fx.transform.position = this.transform.position;
        _renderer.sprite = _spritePush;

        PlayManager.instance.AddGameScore(1000);
    }
}
