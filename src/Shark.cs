/*
 * A shark enemy that waits idle and leaps when the hero or a blowfish enters its trigger. Either
 * case moves it to JUMP and plays Attack once. Attack's Bite event activates the Biter object,
 * plays a sound and moves the shark to the Villian sorting layer. Its Splash event moves the shark
 * to the Ocean layer and spawns a big splash at the shark's position and scale. Completing Attack
 * destroys the shark.
 */
using UnityEngine;
using Spine;

public class Shark : Villian
{
    public enum STATE
    {
        IDLE,
        JUMP,
        NONE
    }

    public STATE state;
    public GameObject Biter;

    private void Start()
    {
        this.type = TYPE.shark;
        ani.state.SetAnimation(0, "Idle", true);
        ani.state.Event += HandleEvent;
        ani.state.Complete += delegate(TrackEntry trackEntry)
        {
            if (trackEntry.ToString() == "Attack")
            {
                Destroy(gameObject);
            }
        };

    }

    public override void SetData(LitJson.JsonData data)
    {
        base.SetData(data);
    }

    public override void ToJsonData(LitJson.JsonWriter writer)
    {
        base.ToJsonData(writer);
    }

    public void OnBite()
    {
        Biter.SetActive(true);
        AudioManager.instance.Play("SOUND_EF_SHARKJUMP");
        ani.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Villian";
    }

    public void OnTriggerEnter2D(Collider2D _collision)
    {
        // The floating-enemy check runs first, so if it switched to JUMP the hero check below no
        // longer passes and Attack is not restarted.
        OnTriggerEnter_Villian(_collision);
        if ((state == STATE.IDLE) && _collision.gameObject.CompareTag("HERO"))
        {
            state = STATE.JUMP;
            ani.state.SetAnimation(0, "Attack", false);
        }
    }

    void OnTriggerEnter_Villian(Collider2D _collision)
    {
        if ((state == STATE.IDLE) && _collision.gameObject.CompareTag("FLOATING_VILLIAN"))
        {
            Villian villian = _collision.gameObject.GetComponent<Villian>();

            if (villian.type == TYPE.blowfish)
            {
                state = STATE.JUMP;
                ani.state.SetAnimation(0, "Attack", false);
            }
        }
    }

    void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "Bite")
        {
            OnBite();
        }
        else if(e.Data.Name == "Splash")
        {
            ani.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Ocean";
            var fxGo = Instantiate(FxManager.instance.prefFxBigSplash);
            fxGo.transform.position = transform.position;
            fxGo.transform.localScale = transform.localScale;
        }
    }
}
