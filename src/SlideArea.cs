/*
 * Builds a vertical sliding strip from level JSON and drives the hero's slide and goal states on
 * it. SetData places the object, sizes sizeController from area_y and area_height, then calls
 * ApplyArea. ApplyArea clones a start piece, a stack of middle pieces, an end piece and a hidden
 * end_start piece, and fits the BoxCollider2D to the controller. Start then plants the goal flag
 * at the end piece's GoalFlagPosition for goal areas, so SetData must run before it. The child
 * trigger scripts call ExitSliding, GoalEnter and GoalExit. GoalEnter pauses the seals and hands
 * EndObjChange to the hero; EndObjChange swaps the end piece for end_start.
 */
using UnityEngine;
using LitJson;

public class SlideArea : FootHold
{
    public Transform sizeController;
    public GameObject areaStart;
    public GameObject areaMiddle;
    public GameObject areaEnd;
    public GameObject areaEndStart;
    public GameObject sinkImage;
    /// <summary>
    /// Found under the cloned end piece by ApplyArea, and read by GoalSetting, so it stays null
    /// until ApplyArea has run.
    /// </summary>
    [HideInInspector] public Transform goalFlagPosition;
    /// <summary>
    /// The cloned end piece and its inactive alternate, both made in ApplyArea and swapped by
    /// EndObjChange.
    /// </summary>
    GameObject end_obj = null;
    GameObject end_start_obj = null;
    /// <summary>
    /// The end piece's BonusScoreLine, which ApplyArea moves under slidingAreaObject.
    /// </summary>
    BonusScoreLine goalBonusScoreLine = null;
    public Transform slidingAreaObject;
    /// <summary>
    /// The first middle piece built; each later middle piece is parented to it, so DeleteArea
    /// removes the whole stack with a single Find.
    /// </summary>
    Transform middleObjParent = null;

    // Start is called before the first frame update
    void Start()
    {
        GoalSetting();
    }

    /// <summary>
    /// Only goal areas get a flag. It is a clone of FxManager's prefab placed at goalFlagPosition
    /// and given the prefab's name instead of Instantiate's "(Clone)" suffix.
    /// </summary>
    public override void GoalSetting()
    {      
        if(isGoal)
        {
            flag = Instantiate(FxManager.instance.prefGoalFlag);
            flag.gameObject.transform.SetParent(gameObject.transform);
            flag.gameObject.transform.position = goalFlagPosition.position;
            flag.name = FxManager.instance.prefGoalFlag.name;
        }   
    }

    /// <summary>
    /// Always reports the trample as handled; a start area returns before telling the hero it
    /// entered a slide.
    /// </summary>
    public override bool OnTrampleFootHold()
    {
        if(isStart)
        {
            return true;
        }

        PlayManager.instance.hero.OnSlidingAreaEnter();

        return true;
    }

    public void ExitSliding()
    {
        PlayManager.instance.hero.ExitSlideArea();
    }

    /// <summary>
    /// Puts the hero into goal stopping with a stop speed of 30, registers EndObjChange as its
    /// slidingStopHandler, and pauses the seals on the strip.
    /// </summary>
    public void GoalEnter()
    {
        PlayManager.instance.hero.isGoalEnter = true;
        PlayManager.instance.hero.slidingStopSpeed = 30f;
        PlayManager.instance.hero.slidingStop = true;
        PlayManager.instance.hero.slidingStopHandler = EndObjChange;

        SlidingAreaObjPause();
    }

    /// <summary>
    /// Hides the end piece and shows end_start in its place; each step is skipped if ApplyArea
    /// never made that object.
    /// </summary>
    public void EndObjChange()
    {
        if(end_obj != null)
        {
            end_obj.SetActive(false);
        }

        if(end_start_obj != null)
        {
            end_start_obj.SetActive(true);
        }
    }

    /// <summary>
    /// Walks from the last index down and destroys every child of slidingAreaObject that has a
    /// SlidingAreaObject component, except the three crevasse types. Children without the component
    /// stay.
    /// </summary>
    public void SlidingAreaObjClear()
    {
        for(int i = slidingAreaObject.childCount - 1; i >= 0; --i)
        {          
            Transform child_trans = slidingAreaObject.GetChild(i);
            SlidingAreaObject child_obj = child_trans.GetComponent<SlidingAreaObject>();

            if(child_obj != null)
            {
                switch (child_obj.type)
                {
                    case SlidingAreaObject.TYPE.crevasse_center:
                    case SlidingAreaObject.TYPE.crevasse_left:
                    case SlidingAreaObject.TYPE.crevasse_right:
                        break;
                    default:
                        Destroy(child_trans.gameObject);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Pauses only seal_sleep and seal_run children, through their Seal component, which those
    /// children must carry; every other type is left untouched.
    /// </summary>
    public void SlidingAreaObjPause()
    {
        for(int i = 0; i < slidingAreaObject.childCount; ++i)
        {
            Transform child_trans = slidingAreaObject.GetChild(i);
            SlidingAreaObject child_obj = child_trans.GetComponent<SlidingAreaObject>();

            if(child_obj != null)
            {
                switch(child_obj.type)
                {
                    case SlidingAreaObject.TYPE.crevasse_center:
                        break;
                    case SlidingAreaObject.TYPE.crevasse_left:
                        break;
                    case SlidingAreaObject.TYPE.crevasse_right:
                        break;
                    case SlidingAreaObject.TYPE.seal_sleep:
                        {
                            child_obj.GetComponent<Seal>().Pause();
                        }
                        break;
                    case SlidingAreaObject.TYPE.seal_run:
                        {
                            child_obj.GetComponent<Seal>().Pause();
                        }
                        break;
                    case SlidingAreaObject.TYPE.crab:
                        break;
                    case SlidingAreaObject.TYPE.max:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors SlidingAreaObjPause, resuming the same two seal types and leaving the rest alone.
    /// </summary>
    public void SlidingAreaObjResume()
    {
        for(int i = 0; i < slidingAreaObject.childCount; ++i)
        {
            Transform child_trans = slidingAreaObject.GetChild(i);
            SlidingAreaObject child_obj = child_trans.GetComponent<SlidingAreaObject>();

            if(child_obj != null)
            {
                switch(child_obj.type)
                {
                    case SlidingAreaObject.TYPE.crevasse_center:
                        break;
                    case SlidingAreaObject.TYPE.crevasse_left:
                        break;
                    case SlidingAreaObject.TYPE.crevasse_right:
                        break;
                    case SlidingAreaObject.TYPE.seal_sleep:
                        {
                            child_obj.GetComponent<Seal>().Resume();
                        }
                        break;
                    case SlidingAreaObject.TYPE.seal_run:
                        {
                            child_obj.GetComponent<Seal>().Resume();
                        }
                        break;
                    case SlidingAreaObject.TYPE.crab:
                        break;
                    case SlidingAreaObject.TYPE.max:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Clears the hero's goal and stop flags that GoalEnter set.
    /// </summary>
    public void GoalExit()
    {
        PlayManager.instance.hero.isGoalEnter = false;
        PlayManager.instance.hero.slidingStop = false;
    }

    /// <summary>
    /// Any missing key falls back to 0 or false.
    /// </summary>
    public override void SetData(JsonData data)
    {        
        objId = JsonIO.getIntValue(data, "obj_id", 0);
        int type = JsonIO.getIntValue(data, "type", 0);
        float x = JsonIO.getFloatValue(data, "x", 0f);
        float y = JsonIO.getFloatValue(data, "y", 0f);
        transform.localPosition = new Vector3(x, y, 0);
        // Scale is reset to one before ApplyArea, so the pieces are laid out in unscaled world
        // units. The saved scale is applied at the end and then stretches them as children.
        transform.localScale = Vector3.one;

        isGoal = JsonIO.getBoolValue(data, "isGoal", false);
        isStart = JsonIO.getBoolValue(data, "isStart", false);

        float area_y = JsonIO.getFloatValue(data, "area_y", 0f);
        // area_y and area_height become the controller's local y offset and y scale, which
        // ApplyArea turns into the strip height and the collider size.
        sizeController.transform.localPosition = new Vector3(sizeController.transform.localPosition.x, area_y, sizeController.transform.localPosition.z);
        float area_height = JsonIO.getFloatValue(data, "area_height", 0f);
        sizeController.transform.localScale = new Vector3(sizeController.transform.localScale.x, area_height, sizeController.transform.localScale.z);
        ApplyArea();

        // Object data is optional; without this key the SlidingAreaObjectManager is not touched.
        if(data.Keys.Contains("SlidingAreaObject"))
        {
            slidingAreaObject.GetComponent<SlidingAreaObjectManager>().SetData(data["SlidingAreaObject"]);
        }

        // The controller's mesh stays visible outside play mode.
        if(Application.isPlaying)
        {
            sizeController.GetComponent<MeshRenderer>().enabled = false;
        }

        float scale_x = JsonIO.getFloatValue(data, "scale_x", 0f);
        float scale_y = JsonIO.getFloatValue(data, "scale_y", 0f);

        // A zero on either axis counts as no saved scale, so both axes fall back to one; for
        // example, scale_x 2 with scale_y 0 gives (1, 1).
        if (scale_x != 0f && scale_y != 0f)
        {
            transform.localScale = new Vector3(scale_x, scale_y, transform.localScale.z);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Each value is rounded to four decimals through a string round trip, so 1.23456 becomes
    /// 1.2346. SlidingAreaObjectManager writes the object list last.
    /// </summary>
    public override void ToJsonData(JsonWriter writer)
    {
        base.ToJsonData(writer);

        writer.WritePropertyName("scale_x");
        writer.Write(double.Parse(transform.localScale.x.ToString("0.0000")));

        writer.WritePropertyName("scale_y");
        writer.Write(double.Parse(transform.localScale.y.ToString("0.0000")));


        writer.WritePropertyName("area_height");
        writer.Write(double.Parse(sizeController.transform.localScale.y.ToString("0.0000")));
       
        writer.WritePropertyName("area_y");
        writer.Write(double.Parse(sizeController.transform.localPosition.y.ToString("0.0000")));

        slidingAreaObject.GetComponent<SlidingAreaObjectManager>().ToJsonData(writer);
    }

    /// <summary>
    /// Height comes from the absolute value of the controller's y scale, and each sprite's height
    /// from its pixel rect height times 0.01. Middle pieces start at the top of the start piece, so
    /// the span to fill is height minus start height. Example: height 5, start 1 and middle 1.28
    /// give a span of 4. The loop lays three full pieces and leaves 0.16, so a fourth piece is
    /// scaled to 0.16/1.28 = 0.125. An exact fit still adds a final piece with zero y scale.
    /// </summary>
    public void ApplyArea()
    {
        Vector3 footHoldPos = transform.position;
        Vector3 scale = sizeController.localScale;

        float height = Mathf.Abs(scale.y);
        float posX = sizeController.position.x;

        Sprite start_sprite = areaStart.GetComponent<SpriteRenderer>().sprite;
        Sprite middle_sprite = areaMiddle.GetComponent<SpriteRenderer>().sprite;        

        float startHeight = start_sprite.rect.height * 0.01f;
        float middleHeight = middle_sprite.rect.height * 0.01f;

        Vector3 startPos = new Vector3(posX, footHoldPos.y + areaStart.transform.localPosition.y, areaStart.transform.localPosition.z);
        Vector3 endPos = new Vector3(posX, startPos.y + height, startPos.z);

        GameObject startObj = Instantiate(areaStart, startPos, Quaternion.identity);
        startObj.name = "start";
        startObj.SetActive(true);
        startObj.transform.SetParent(transform);

        // end_start is cloned at the same spot as end but kept inactive until EndObjChange swaps
        // the two.
        end_obj = Instantiate(areaEnd, endPos, Quaternion.identity);
        end_start_obj = Instantiate(areaEndStart, endPos, Quaternion.identity);

        end_obj.name = "end";
        end_obj.SetActive(true);
        end_obj.transform.SetParent(transform);
        // Both children are looked up by name in the end prefab. BonusScoreLine must exist,
        // because it is used without a check at the end of this method.
        goalFlagPosition = end_obj.transform.Find("GoalFlagPosition");
        Transform goalBonusScoreLineTransform = end_obj.transform.Find("BonusScoreLine");

        if(goalBonusScoreLineTransform != null)
        {
            goalBonusScoreLine = goalBonusScoreLineTransform.GetComponent<BonusScoreLine>();
        }

        end_start_obj.name = "end_start";
        end_start_obj.SetActive(false);
        end_start_obj.transform.SetParent(transform);

        float posY_diff = end_obj.transform.position.y - (startObj.transform.position.y + startHeight);
        float targetHeight = 0;
        float middlePosY = startObj.transform.position.y + startHeight;

        targetHeight = posY_diff;

        while(targetHeight >= middleHeight)
        {
            makeMiddleObject(new Vector3(posX, middlePosY, startPos.z), middleHeight);

            middlePosY += middleHeight;
            targetHeight -= middleHeight;
        }

        makeMiddleObject(new Vector3(posX, middlePosY, startPos.z), targetHeight);

        sinkImage.transform.position = new Vector3(posX, sinkImage.transform.position.y, sinkImage.transform.position.z);

        // The collider takes the controller's local scale as its size and the controller's local
        // position as its offset, so it matches area_height and area_y.
        GetComponent<BoxCollider2D>().enabled = true;

        GetComponent<BoxCollider2D>().size = scale;
        GetComponent<BoxCollider2D>().offset = sizeController.transform.localPosition;
        // Moves the bonus line out of the end piece into slidingAreaObject and sets its local z to
        // 0.
        goalBonusScoreLine.transform.SetParent(slidingAreaObject);
        goalBonusScoreLine.transform.localPosition = new Vector3(goalBonusScoreLine.transform.localPosition.x, goalBonusScoreLine.transform.localPosition.y, 0);
    }

    /// <summary>
    /// Finds the generated pieces by name among direct children. DestroyImmediate removes them at
    /// once and also works in edit mode. Removing "middle" takes the whole stack with it, since
    /// later pieces are its children.
    /// </summary>
    public void DeleteArea()
    {
        Transform start = transform.Find("start");
        Transform end = transform.Find("end");
        Transform middle = transform.Find("middle");

        if (start != null)
            DestroyImmediate(start.gameObject);

        if (end != null)
            DestroyImmediate(end.gameObject);

        if (middle != null)
            DestroyImmediate(middle.gameObject);

        GetComponent<BoxCollider2D>().enabled = false;
    }

    /// <summary>
    /// Clones a middle piece at the given world position. After DeleteArea, the destroyed
    /// middleObjParent compares equal to null under Unity's equality, so the next build starts a
    /// new chain.
    /// </summary>
    void makeMiddleObject(Vector3 position, float targetHeight)
    {
        GameObject middle = Instantiate(areaMiddle);
        middle.transform.position = position;

        if(middleObjParent == null)
        {
            middle.transform.SetParent(transform);
            middleObjParent = middle.transform;
        }
        else 
        {
            middle.transform.SetParent(middleObjParent);
        }

        middle.name = "middle";
        middle.SetActive(true);

        Sprite middle_sprite = areaMiddle.GetComponent<SpriteRenderer>().sprite;
        float middleHeight = middle_sprite.rect.height * 0.01f;

        // Only a short final piece is scaled down; a full-height request keeps the prefab's scale.
        if (targetHeight < middleHeight)
        {
            float yScale = targetHeight / middleHeight;
            middle.transform.localScale = new Vector3(1f, yScale, 1f);
        }
    }
}
