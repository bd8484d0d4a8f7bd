/*
 * Controls a starfish platform of two sizes that either shows its star face or not. InitSize
 * enables the collider and idle animation for the size, TurnOver flips the face at random, and a
 * trample either shoots the star, clearing it, or just presses the platform. Every animation name
 * takes a 2 suffix for the big size.
 */
using UnityEngine;

public class IceBergStar : IceBerg
{
    public enum SIZE
    {
        SMALL,
        BIG,
    };

    public SIZE size;

    public Collider2D collBig;
    public Collider2D collSmall;

    public bool isTrample = false;
    public bool isStar;
    public bool isRevolution;
    public float revolution;

    private void Start()
    {
        InitSize(size, isStar);
    }

    void Update()
    {
        // Resetting the world rotation every frame keeps the platform upright however its parent
        // turns, and overrides the rotation that InitPosition sets.
        if(isRevolution)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    public void InitSize(SIZE _size, bool _isStar = false)
    {
        size = _size;

        if(size == SIZE.SMALL)
        {
            collSmall.enabled = true;
            collBig.enabled = false;

            if (!_isStar)
                ani.state.SetAnimation(0, "Idle_N", true);
            else
                ani.state.SetAnimation(0, "Idle_O", true);

            isStar = _isStar;
        }
        else
        {
            collSmall.enabled = false;
            collBig.enabled = true;

            if (!_isStar)
                ani.state.SetAnimation(0, "Idle_N2", true);
            else
                ani.state.SetAnimation(0, "Idle_O2", true);

            isStar = _isStar;
        }
    }

    public void InitPosition(float _angle, SIZE _size, bool _isStar = false)
    {
        InitSize(_size, _isStar);

        // Placed one unit from its parent's origin at the angle given, turned by that angle.
        this.transform.localPosition = Quaternion.Euler(0, 0, _angle) * new Vector3(0, 1, 0);
        this.transform.localRotation = Quaternion.Euler(0, 0, _angle);
    }

    public override bool OnTrampleFootHold()
    {
        // Shooting clears isStar, so the next trample only presses.
        if (isStar)
            Shoot();
        else
            Press();

        isTrample = true;
        return true;
    }

    public void TurnOver(int appearPercent = 50)
    {
        // Range(0, 100) yields 0..99, so "<" gives appearPercent percent odds; 0 never shows the
        // star, and 100 always does.
        bool isTrue = Random.Range(0, 100) < appearPercent;

        string animationName = string.Empty;
        if (isStar)
        {
            if (isTrue)
                animationName = "Flip_OtoO";
            else
                animationName = "Flip_OtoN";
        }
        else
        {
            if (isTrue)
                animationName = "Flip_NtoO";
            else
                animationName = "Flip_NtoN";
        }
        if (size == SIZE.BIG)
            animationName += "2";

        ani.state.SetAnimation(0, animationName, false);
        // isStar takes the new face only after the flip animation has been chosen from the old
        // one.
        isStar = isTrue;
    }

    public void Press()
    {
        string animationName = string.Empty;

        if (isStar)
            animationName = "Push_O";
        else
            animationName = "Push_N";

        if (size == SIZE.BIG)
            animationName += "2";

        ani.state.SetAnimation(0, animationName, false);
    }

    public void Shoot()
    {
        string animationName = "Push_S";
        AudioManager.instance.Play("SOUND_EF_BOSS_SHARK_STARFISH");

        if (size == SIZE.BIG)
            animationName += "2";

        ani.state.SetAnimation(0, animationName, false);
        isStar = false;
    }
}
