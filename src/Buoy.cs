/*
 * Places a buoy as either a distance sign or a half marker. After a wait, it pushes itself right
 * until no floating villain overlaps it, then switches its trigger off. The trigger callbacks keep
 * the list of overlapping objects that the coroutine inspects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Buoy : MonoBehaviour
{
    public GameObject halfObj;
    public TMPro.TextMeshPro distText;

    private Collider2D col;
    List<GameObject> triggerInList = new List<GameObject>();

    void Awake()
    {
        col = GetComponent<Collider2D>();
    }

    IEnumerator ColliderOff(float time)
    {
        yield return new WaitForSeconds(time);

        // Each frame, any overlap tagged FLOATING_VILLIAN moves the buoy 0.1 units right; the loop
        // ends once none is found or the list is empty.
        while (triggerInList != null && triggerInList.Count > 0)
        {
            bool isVillianDone = false;

            for (var a = 0; a < triggerInList.Count; a++)
            {
                if (triggerInList[a].CompareTag("FLOATING_VILLIAN"))
                {
                    isVillianDone = true;
                    transform.Translate(new Vector3(0.1f, 0f, 0f));
                    break;
                }
            }

            if (isVillianDone == false)
                break;

            yield return new WaitForEndOfFrame();
        }

        col.enabled = false;
        triggerInList.Clear();
    }

    public void OnTriggerStay2D(Collider2D collision)
    {
        if (triggerInList.Contains(collision.gameObject) == false)
        {
            triggerInList.Add(collision.gameObject);
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // Exits reported while the collider is inactive, such as after ColliderOff disables it,
        // are skipped.
        if (GetComponent<Collider2D>().isActiveAndEnabled == false)
            return;

        if (triggerInList.Contains(collision.gameObject) == true)
            triggerInList.Remove(collision.gameObject);
    }

    public void SetData(int dist = 0)
    {
        halfObj.SetActive(false);
        distText.gameObject.SetActive(true);
        distText.text = dist.ToString();
        // The distance sign always starts at (3, 0, 0) and its trigger shuts after 1 second; the
        // half marker's trigger shuts after 3.
        transform.position = new Vector3(3, 0, 0);
        col.enabled = true;
        triggerInList.Clear();

        StartCoroutine(ColliderOff(1));
    }

    public void SetData(Vector3 position)
    {
        halfObj.SetActive(true);
        distText.gameObject.SetActive(false);
        transform.position = position;
        col.enabled = true;
        triggerInList.Clear();

        StartCoroutine(ColliderOff(3));
    }
}
