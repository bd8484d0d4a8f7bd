/*
 * Drives a horizontally scrolling stage map made of field pages, snapping the content so a chosen
 * field's center lines up with a center marker. FieldMapScroll forwards drag events here after
 * cancelling any snap in progress; on release FieldMap snaps at once after a slow release or waits
 * for inertia before snapping to the nearest field. A snap measures the offset by cloning the
 * field's center point into the marker's parent, then moves the content either instantly or
 * through ContentMoveCoroutine. The page indicator is updated on SetField and on every scroll.
 * Awake must run before SetField because it counts the fields and links the scroll panel back to
 * this map.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

public class FieldMap : MonoBehaviour
{
    public FieldMapScroll scrollPanel;
    public GameObject stageCursor;
    
    [HideInInspector]
    public Field currentField; // 현재 필드.
    public Transform centerMark;
    private int fieldCount; // 필드 갯수.
    public int currentFieldNo; // 현재 필드 번호(넘버링은 1부터 시작한다.).

    public Field[] fieldList;
    public float fitTime = 0.4f; // 필드가 이동하는 시간.

    public GameObject prefStageButton;

    /// <summary>
    /// True only while the animated snap runs; FieldMapScroll checks it to cancel the snap when the
    /// user grabs the map.
    /// </summary>
    private bool isNowFitting = false;
    private Coroutine scrollingCoroutine;
    private Coroutine contentMoveCoroutine;

    // .. 임시, 필드에 하드코딩
    public GameObject babyPen1;
    public GameObject babyPen2;
    public GameObject babyPen3;

    public MapIndicator mapIndicator;
    /// <summary>
    /// The 1-based page the indicator last showed, so OnScrolled redraws only when the page
    /// changes.
    /// </summary>
    private int curPage;

    void Awake()
    {
        fieldCount = fieldList.Length;
        scrollPanel.fieldMap = this;
    }

    void Start()
    {
        GameManager.instance.SetDragThreshold();
    }


    public void SetField(int fieldNo = 1, bool isDirectFit = false)
    {
        // Out-of-range numbers are clamped to 1..fieldCount, so 0 becomes 1 and fieldCount+3
        // becomes fieldCount.
        if (fieldNo < 1)
        {
            fieldNo = 1;
        }
        else if (fieldNo > fieldCount)
        {
            fieldNo = fieldCount;
        }

        currentFieldNo = fieldNo;
        currentField = fieldList[fieldNo-1];

        FitField(currentFieldNo, isDirectFit);
        mapIndicator.SetData(this.fieldList.Length, currentFieldNo);
        curPage = currentFieldNo;
    }

    /// <summary>
    /// 현재 필드로 맞춘다(스테이지 맵 시작 시에는 createStageMap에서 setField을 실행해 주므로, 필드 번호를 보내 줄 필요가 없다).
    /// </summary>
    public void FitField()
    {
        FitField(currentFieldNo);
    }

    /// <summary>
    /// 받은 필드로 필드 조각을 맞춘다.
    /// </summary>
    /// <param name="fieldNo">Field no.</param>
    public void FitField(int targetFieldNo = 0, bool isDirectFit = false)
    {
        if (targetFieldNo == 0)
        {
            targetFieldNo = currentFieldNo;
        }

		Global.instance.lastSelectField = targetFieldNo;

        Field targetField = fieldList[targetFieldNo - 1];
        // A temporary clone of the center point is placed under the marker's parent so both x
        // values are in the same local space, and it is destroyed right after.
        GameObject center = GameObject.Instantiate(targetField.centerPoint.gameObject) as GameObject;
        center.transform.position = targetField.centerPoint.position;
        center.transform.SetParent(centerMark.parent);
        
        float dist = center.transform.localPosition.x;
        float dist2 = centerMark.localPosition.x;
        // Example: a marker at x=0 and a field center at x=720 give amount -720, which shifts the
        // content left by that much.
        float amount = dist2 - dist;

        Destroy(center);
        if (amount == 0)
        {
            return;
        }
        

        isNowFitting = false;
        if (isDirectFit)
        {
            scrollPanel.content.localPosition = new Vector3(scrollPanel.content.localPosition.x + amount, scrollPanel.content.localPosition.y, scrollPanel.content.localPosition.z);
        }
        else
        {
            isNowFitting = true;
            // A new snap replaces any running one, so two coroutines never fight over the content
            // position.
            if (contentMoveCoroutine != null)
            {
                StopCoroutine(contentMoveCoroutine);
            }
            contentMoveCoroutine = StartCoroutine(ContentMoveCoroutine(scrollPanel.content.localPosition.x, 
                scrollPanel.content.localPosition.x + amount, FieldSlideUpdateComplete, FieldSlideUpdate, fitTime));
        }
    }

    public bool IsFitting()
    {
        return isNowFitting;
    }

    public void FittingStop()
    {
        if (contentMoveCoroutine != null)
        {
            StopCoroutine(contentMoveCoroutine);
        }
        FieldSlideUpdateComplete();
    }

    private IEnumerator ContentMoveCoroutine(float from, float to, System.Action oncomplete, System.Action<float> onupdate, float time)
    {
        if (oncomplete == null || onupdate == null)
        {
            yield break;
        }
        // The move runs at constant speed, in distance per second; a 720-unit shift with time 0.4
        // moves 1800 units per second.
        float dist = to - from;
        float speed = dist / time;
        float value = from;

        if (Mathf.Abs(dist) < 0.01f)
        {
            onupdate(to);
            oncomplete();
            yield break;
        }

        while (Time.deltaTime < time && dist != 0)
        {
            value += speed * Time.deltaTime;

            onupdate(value);

            yield return null;

            // Stops once the value reaches or passes the target in the direction of travel; the
            // final onupdate(to) then removes any overshoot.
            float remainDist = to - value;

            if (dist < 0 && remainDist >= 0)
            {
                break;
            }
            else if (dist > 0 && remainDist <= 0)
            {
                break;
            }
        }

        onupdate(to);
        oncomplete();
    }

    public void FieldSlideUpdate(float value)
    {
        scrollPanel.content.localPosition = new Vector3(value, scrollPanel.content.localPosition.y, scrollPanel.content.localPosition.z);
    }

    public void FieldSlideUpdateComplete()
    {
        isNowFitting = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (scrollingCoroutine != null)
        {
            StopCoroutine(scrollingCoroutine);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        
    }

    // 드래그가 끝났을 때 스크롤을 멈춰서 필드가 튕기지 않도록 한다.
    public void OnEndDrag(PointerEventData eventData)
    {
        // A release with less than 3 pixels of last-frame horizontal movement counts as a stop and
        // snaps at once; a faster flick lets inertia run for 0.5 seconds before the snap.
        if (Mathf.Abs(eventData.delta.x) < 3f)
        {
            scrollPanel.StopMovement();
            FitField(FindNeerFieldNo());
        }
        else
        {
            if (scrollingCoroutine != null)
            {
                StopCoroutine(scrollingCoroutine);
            }
            scrollingCoroutine = StartCoroutine(FieldScrollingCoroutine());
        }
    }

    public void OnScrolled(Vector2 v)
    {
        float conditionWidth = 720f;
        float conditionPos = -scrollPanel.content.anchoredPosition.x;

        // The page width is fixed at 720: page = (int)((-x + 360) / 720) + 1, so x = -400 gives
        // 760/720 = 1.05, which is page 2.
        int nextPage = (int)((conditionPos + conditionWidth * 0.5f) / conditionWidth)+1;
        if(curPage != nextPage)
        {
            curPage = nextPage;
            mapIndicator.SetActivePage(curPage);
        }
    }

    // 제일 가까운 필드에 필드 번호를 구한다.
    private int FindNeerFieldNo()
    {
        // Returns the fieldNo stored on the Field whose center is closest in world space to the
        // marker, or 1 by default; it depends on Field.fieldNo having been set.
        float distance = 999999f;
        int fieldNo = 1;

        for (int i = 0; i < fieldCount; i++)
        {
            if (fieldList[i] == null) continue;

            float d2 = Vector2.Distance(centerMark.position, fieldList[i].centerPoint.position);
            if (d2 < distance)
            {
                distance = d2;
                fieldNo = fieldList[i].fieldNo;
            }
        }
        return fieldNo;
    }

    private IEnumerator FieldScrollingCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        scrollPanel.StopMovement();
        FitField(FindNeerFieldNo());
    }

    #region 필드 버튼을 가져오는 메서드
    public Transform GetButtonGroup()
    {
        return currentField.stageButtons;
    }
    #endregion

    /// <summary>
    /// Uses the assigned prefab if there is one, otherwise a StageButtonObject found under this map
    /// by TransformUtil.FindInChildren, or null.
    /// </summary>
    public GameObject GetStageButtonObject()
    {
        if (prefStageButton == null)
        {
            var button = TransformUtil.FindInChildren<StageButtonObject>(gameObject);
            if (button != null)
            {
                return button.gameObject;
            }
        }
        else 
        {
            return prefStageButton;
        }

        return null;
    }
}

/// <summary>
/// Each drag phase first cancels a snap in progress so the user's drag takes over, then runs the
/// normal ScrollRect handling and forwards the event to FieldMap.
/// </summary>
public class FieldMapScroll : ScrollRect
{
    public FieldMap fieldMap;
    
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (fieldMap.IsFitting())
        {
            fieldMap.FittingStop();
        }
        base.OnBeginDrag(eventData);
        fieldMap.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (fieldMap.IsFitting())
        {
            fieldMap.FittingStop();
        }
        base.OnDrag(eventData);
        fieldMap.OnDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (fieldMap.IsFitting())
        {
            fieldMap.FittingStop();
        }
        base.OnEndDrag(eventData);
        fieldMap.OnEndDrag(eventData);
    }
}
