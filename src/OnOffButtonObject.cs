/*
 * Two-state toggle driven through the isOn bool of its Animator. SetButton sets the state and
 * listener without notifying anyone and jumps to the Normal or Disabled state. ButtonOnOff flips
 * the state, fires the Pressed trigger and reports the new value to the listener.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class OnOffButtonObject : MonoBehaviour
{
    private Action<bool> listener;
    public bool isOn = true;
    
    public void SetButton(bool _isOn, Action<bool> _listener = null)
    {
        isOn = _isOn;
        // Each call replaces the listener, and leaving the argument out clears it.
        listener = _listener;
        if (_isOn)
        {
            ButtonOn();
            this.GetComponent<Animator>().Play("Normal");
        }
        else
        {
            ButtonOff();
            this.GetComponent<Animator>().Play("Disabled");
        }
    }

    public void ButtonOnOff() {
        isOn = !isOn;
        if (isOn)
        {
            ButtonOn();
        }
        else
        {
            ButtonOff();
        }

        this.GetComponent<Animator>().SetTrigger("Pressed");
        if (listener != null)
        {
            listener(isOn);
        }
    }

    public void ButtonOn() {        
        this.GetComponent<Animator>().SetBool("isOn", true);
    }

    public void ButtonOff() {        
        this.GetComponent<Animator>().SetBool("isOn", false);
    }
}
