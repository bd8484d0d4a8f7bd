/*
 * A collectible fish that is gained once, either by hero contact under rules set by its type or by
 * a magnet pulling it onto the hero. Gaining clears the hero's current fish, destroys the object,
 * plays a sound and a firework and adds to the fish count.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using LitJson;

public class GoldFish : EventFlag
{
    public SkeletonAnimation ani;
    public bool isFakeFish;
    public bool isGain;

    public void FakeFish( bool isDisable = false)
    {
        if( isDisable)
        {
            // Appends _Empty to the string form of the animation state and loops that animation.
            string aniString = ani.state.ToString();
            ani.state.SetAnimation(0, aniString + "_Empty", true);

            isFakeFish = true;
        }
    }

    public void RemoveMark()
    {
        PlayManager.instance.hero.curGoldFish = null;
        Destroy( gameObject);
    }

    public override void OnFlagOn()
    {
        // Flag hits gain every type except fish_fly, which is collected only through trigger
        // contact.
        if( this.type != TYPE.fish_fly)
        {
            GainFish();
            return;
        }
    }

    public void GainFish()
    {
        // Prevents a second gain when both the trigger and the magnet tween reach this fish.
        if (isGain == true)
            return;

        isGain = true;
        RemoveMark();
        AudioManager.instance.Play("SOUND_EF_FISH");
        // Destroy takes effect at the end of the frame, so the position is still readable here.
        GameObject fx = GameObject.Instantiate(FxManager.instance.prefFxFirework);
        fx.transform.position = this.transform.position;
        fx.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Fly";
        PlayManager.instance.AddFishCount();
    }

    public void OnTriggerEnter2D( Collider2D collision)
    {
        if( collision.CompareTag("HERO_MAGNET"))
        {
            // The fish becomes a child of the hero and tweens to its local origin over 0.4
            // seconds; the tween's oncomplete message then gains it.
            gameObject.transform.SetParent( PlayManager.instance.curHero.transform);
            iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "oncomplete", "OnComplete", "easetype", "linear", "time", 0.4f, "islocal", true));
            return;
        }

        switch (this.type)
        {
            case TYPE.fish:
                {
                    if (collision.CompareTag("HERO_FLY") || collision.CompareTag("HERO"))
                    {
                        // A plain fish counts only while the hero stands on ground or rides a
                        // turtle; a mid-air touch leaves it in place.
                        if (PlayManager.instance.hero.isOnGround || PlayManager.instance.hero.mountedTurtle != null)
                        {
                            GainFish();
                        }
                        return;
                    }
                }
                break;

            case TYPE.fish_fly:
                {
                    if (collision.CompareTag("HERO_FLY") || collision.CompareTag("HERO"))
                    {
                        GainFish();
                    }
                    return;
                }

            case TYPE.fish_surface:
                {
                    if (collision.CompareTag("HERO") && PlayManager.instance.hero.mountedTurtle != null)
                    {
                        GainFish();
                    }
                    return;
                }
        }
    }

    private void OnComplete()
    {
        GainFish();
    }
}
