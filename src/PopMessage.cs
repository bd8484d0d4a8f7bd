/*
 * Timed message shown at one of three anchors. SetData must run before Start: it picks the anchor,
 * moves the background and text under it, and takes that anchor's Animator. Start activates the
 * anchor. OpenComplete, reached through PopMessageAni, waits the given seconds before triggering
 * Close, and CloseComplete destroys the whole message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopMessage : MonoBehaviour
{
    public enum POSITION
    {
        TOP,
        MIDDLE,
        BOTTOM
    }
    private GameObject targetObj;
    public GameObject top;
    public GameObject middle;
    public GameObject bottom;

    public GameObject bg;
    public Text message;

    public Animator anim;
    /// <summary>
    /// Seconds to wait between OpenComplete and the Close trigger; 1 by default.
    /// </summary>
    private float time;

    void Awake()
    {
        bg.SetActive(false);
        message.gameObject.SetActive(false);
    }

    public void SetData(string _message, POSITION _position, float _time = 1.0f)
    {
        message.font = TextLocalization.GetFont();
        message.text = _message;

        time = _time;

        top.SetActive(false);
        middle.SetActive(false);
        bottom.SetActive(false);

        switch (_position)
        {
            case POSITION.TOP: targetObj = top; break;
            case POSITION.MIDDLE: targetObj = middle; break;
            case POSITION.BOTTOM: targetObj = bottom; break;
        }

        // Reparenting and then zeroing anchoredPosition centers both on the chosen anchor.
        bg.transform.SetParent(targetObj.transform);
        message.transform.SetParent(targetObj.transform);

        bg.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        message.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

        anim = targetObj.GetComponent<Animator>();
    }

    void Start() {
        targetObj.SetActive(true);
    }

    public void OpenComplete()
    {
        StartCoroutine(Timer(time));
    }

    public void CloseComplete()
    {
        Destroy(this.gameObject);
    }
    
    private IEnumerator Timer(float _time)
    {
        yield return new WaitForSeconds(_time);
        anim.SetTrigger("Close");
    }
}
