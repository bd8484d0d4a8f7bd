/*
 * An ice wall whose Spine transform constraints blend with how far the hero is below it, and which
 * plays a crash animation when the hero touches it. A flag keeps the crash from restarting until a
 * Clear event or the end of Crash resets it.
 */
using System;
using UnityEngine;
using LitJson;
using Spine;
using Spine.Unity;

public class IceWall : EventFlag
{
    public SkeletonAnimation ani;
    TransformConstraint tcTop;
    TransformConstraint tcBottom;
    TransformConstraint tcSink;
    private bool isAnimationPlaying = false;

    void Start()
    {
        tcTop = ani.skeleton.FindTransformConstraint("top");
        tcBottom = ani.skeleton.FindTransformConstraint("bottom");
        tcSink = ani.skeleton.FindTransformConstraint("sink");

        ani.state.Event += HandleEvent;
        // One Complete handler for the object's life ends each crash animation.
        ani.state.Complete += (trackEntry) =>
        {
            if (trackEntry.ToString().Equals("Crash"))
            {
                isAnimationPlaying = false;
            }
        };
    }

    public override void SetData(JsonData data)
    {
        base.SetData(data);
    }

    public override void ToJsonData(JsonWriter writer)
    {
        base.ToJsonData(writer);
    }

    void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "Clear")
        {
            isAnimationPlaying = false;
        }
    }

    void Update()
    {
        float borderLine = 15f;
        // The gap is clamped to [-15, 0] and mapped to a mix of 0 to 1: a hero 6 units below gives
        // 9/15 = 0.6, and a hero above gives 1.
        float z = PlayManager.instance.curHero.transform.position.y - transform.position.y;

        if (z < -borderLine)
        {
            z = -borderLine;
        }
        else if (z > 0)
        {
            z = 0;
        }

        z = (z + borderLine) / borderLine;

        tcTop.TranslateMix = z;
        tcTop.ScaleMix = z;

        tcBottom.TranslateMix = z;
        tcBottom.ScaleMix = z;

        tcSink.TranslateMix = z;
        tcSink.ScaleMix = z;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("HERO") || collision.CompareTag("HERO_FLY"))
        {
            // The hero is told of every contact, even when the animation is not restarted.
            PlayManager.instance.hero.CrashIceWall();

            if (isAnimationPlaying == false)
            {
                // Clearing tracks drops any queued Idle so Crash starts at once, then Idle loops
                // after it.
                ani.state.ClearTracks();
                ani.state.SetAnimation(0, "Crash", false);
                ani.state.AddAnimation(0, "Idle", true, 0f);

                isAnimationPlaying = true;
            }
        }
    }
}
