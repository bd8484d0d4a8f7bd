/*
 * A bonus zone placed on a slide area. Start enlarges it by the player's bonus-zone skill and
 * sizes its trigger and side areas from the enlarged size. A coroutine then pushes it sideways
 * until neither edge observer reports an overlap with a diving area. A grounded hero entering the
 * trigger scores it through OnFlagOn, while a separate checker calls Failed; whichever comes first
 * is final, and both end in RemoveMark. SetData and ToJsonData read and write the zone's height
 * and vertical offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class BonusScoreLine : SlidingAreaObject {
    #region values

    public Transform sizeController;

    public Transform pointA;
    public Transform pointB;
    public Transform leftArea;
    public Transform rightArea;

    public SpriteRenderer[] changeImageTarget;
    public Sprite[] changeImageSprite;

    public ResizingObserver leftObserver;
    public ResizingObserver rightObserver;

    #endregion




    // Use this for initialization
    void Start () {

        // PointA and PointB are looked up under sizeController only when pointA is unassigned;
        // pointB is replaced in that case as well.
        if (pointA == null)
        {
            pointA = sizeController.Find("PointA");
            pointB = sizeController.Find("PointB");
        }
        // The skill value is a percentage added to a factor of 1: a value of 20 gives per = 1.2,
        // and 0 leaves the scale unchanged.
        float value = DataManager.instance.userData.characterInven.GetSkillEffectValue(SkillData.SkillType.BonusZoneAdd);
        float per = 1f;
        if (value != 0f)
        {
            per += (value * 0.01f);
        }
            
        sizeController.localScale *= per ;
        Vector3 sc = sizeController.localScale;
        // The collider takes the scaled size and the controller's offset, so it covers the area
        // the controller described before the controller is hidden below.
        GetComponent<BoxCollider2D>().size = sc;
        GetComponent<BoxCollider2D>().offset = sizeController.transform.localPosition;

        // Moving the points out of sizeController keeps them active when it is hidden. Their scale
        // is then reset to 1 so the controller's enlargement does not carry over.
        pointA.SetParent(transform);
        pointB.SetParent(transform);

        pointA.localScale = new Vector3(1f, 1f, 1f);
        pointB.localScale = new Vector3(1f, 1f, 1f);
        
        // The side areas follow the zone width: for sc.x = 4, (4 - 1.6) / 1.15 - 0.4 gives about
        // 1.69.
        leftArea.localScale = new Vector3((sc.x - 1.6f) / 1.15f - 0.4f, 1f, 1f);
        rightArea.localScale = new Vector3((sc.x - 1.6f) / 1.15f - 0.4f, 1f, 1f);

        sizeController.gameObject.SetActive(false);


        StartCoroutine(CheckOverSize());
	}



    /// <summary>
    /// Turning the observers off and on, with frame waits around it, makes them pick up overlaps
    /// afresh at the new size. The left observer wins if both overlap, and a single retry one frame
    /// later runs only if neither overlapped at first.
    /// </summary>
    IEnumerator CheckOverSize()
    {
        bool startedCoroutine = false;

        yield return new WaitForEndOfFrame();

        leftObserver.gameObject.SetActive(false);
        rightObserver.gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        leftObserver.gameObject.SetActive(true);
        rightObserver.gameObject.SetActive(true);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (leftObserver.isInDivingArea)
        {
            StartCoroutine(ResizeCoroutine(leftObserver, true));
            startedCoroutine = true;
        }
        else if (rightObserver.isInDivingArea)
        {
            StartCoroutine(ResizeCoroutine(rightObserver, false));
            startedCoroutine = true;
        }

        yield return new WaitForEndOfFrame();

        if (startedCoroutine == false)
        {
            if (leftObserver.isInDivingArea)
            {
                StartCoroutine(ResizeCoroutine(leftObserver, true));
            }
            else if (rightObserver.isInDivingArea)
            {
                StartCoroutine(ResizeCoroutine(rightObserver, false));
            }
        }
    }

    /// <summary>
    /// Moves the whole zone 0.05 units per frame away from the overlapping side: positive x for the
    /// left observer, negative for the right. It stops once the observer no longer reports an
    /// overlap, and the wait comes first so the check runs again after each frame.
    /// </summary>
    IEnumerator ResizeCoroutine(ResizingObserver observer, bool isLeft)
    {
        while(observer.isInDivingArea)
        {
            yield return null;

            if(isLeft)
            {
                this.transform.Translate(0.05f, 0f, 0f);
            }
            else
            {
                this.transform.Translate(-0.05f, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Clears the hero's reference at once and fades to zero over 0.5 s after the delay. The object
    /// is destroyed only when that fade has finished, at 0.5 + delay seconds.
    /// </summary>
    public void RemoveMark( float delay = 0f) {
        PlayManager.instance.hero.curBonusLine = null;
		iTween.FadeTo( gameObject, iTween.Hash("amount",0,"time",0.5f,"easetype", "linear", "delay", delay ));

		Destroy( gameObject, 0.5f + delay);
    }



    public void OnTriggerEnter2D( Collider2D _collision ) {
		OnCollision( _collision );

	}

	public void OnFlagOn() {
		
		// A zone that has already failed can no longer succeed.
		if (isFailed) {
			return;
		}
		isSuccess = true;
		// Disabling the collider stops further trigger calls from scoring the zone again.
		GetComponent<Collider2D> ().enabled = false;
		AudioManager.instance.Play("SOUND_EF_BONUSZONECLEAR");



        GameObject fx = (GameObject)Instantiate(FxManager.instance.prefFxFirework);
        fx.transform.position = transform.position;

        if (changeImageTarget != null)
        {
            // Sprites are paired by index, so changeImageSprite needs at least as many entries as
            // changeImageTarget.
            for (int i = 0; i < changeImageTarget.Length; ++i)
            {
                changeImageTarget[i].sprite = changeImageSprite[i];
            }
        }

        PlayManager.instance.AddGameScore(1000);
		RemoveMark (0.1f);
	}

	/// <summary>
	/// Only the hero counts, and only while it is on the ground; touching the zone in the air is
	/// ignored.
	/// </summary>
	public override void OnCollision( Collider2D _collision ) {

		if (_collision.CompareTag ("HERO")) {
			if (!PlayManager.instance.hero.isOnGround) {
				return;
			}
			OnFlagOn ();
		}
	}

	/// <summary>
	/// Each flag is set once, by OnFlagOn or Failed, and each of those methods returns early if the
	/// other flag is already set.
	/// </summary>
	bool isSuccess = false;
	bool isFailed = false;
	public void Failed(){
		if (isSuccess) {
			return;
		}
		isFailed = true;
		GetComponent<Collider2D> ().enabled = false;
		RemoveMark ();
		AudioManager.instance.Play ("SOUND_EF_BONUSZONEFAIL");
		PlayManager.instance.AddBonusFailedCount ();
	}

	#region parsing

	/// <summary>
	/// Missing keys fall back to type 0 and position (0, 0), and the type is cast straight to TYPE.
	/// If Start runs after this, it multiplies the height set here by the skill factor.
	/// </summary>
	public override void SetData( JsonData data) {
		int type = JsonIO.getIntValue (data, "type", 0);
		float x = JsonIO.getFloatValue (data, "x", 0.0f);
		float y = JsonIO.getFloatValue (data, "y", 0.0f);
		// The zone's height and offset come back as ToJsonData wrote them; a missing one keeps the prefab's.
		float area_height = JsonIO.getFloatValue (data, "area_height", sizeController.localScale.y);
		float area_y = JsonIO.getFloatValue (data, "area_y", sizeController.localPosition.y);

		this.type = (TYPE)type;
		transform.localPosition = new Vector3 (x, y, 0.0f);
		sizeController.localScale = new Vector3 (sizeController.localScale.x, area_height, sizeController.localScale.z);
		sizeController.localPosition = new Vector3 (sizeController.localPosition.x, area_y, sizeController.localPosition.z);

        // The mark counter is only touched when a PlayManager exists.
        if (PlayManager.instanceEnabled)
        {
            PlayManager.instance.AddBonusMarkCount();
        }
	}
	public override void ToJsonData(JsonWriter writer) {

		base.ToJsonData(writer);

		writer.WritePropertyName("area_height");
		// The value is rounded to four decimals through a formatted string, so 1.23456 is written
		// as 1.2346.
		writer.Write(double.Parse(sizeController.transform.localScale.y.ToString("0.0000"))); 

		writer.WritePropertyName("area_y");
		writer.Write(double.Parse(sizeController.transform.localPosition.y.ToString("0.0000")));
	}
	#endregion
}
