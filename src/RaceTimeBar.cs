/*
 * Drives two filled UI images for a race timer, a main bar fed by the red value and a charge bar
 * fed by the yellow value. InitRaceTimeBar records their initial widths and sets both fills to the
 * given value. AdjustRaceTime sets each fill to its value over the maximum time. The private width
 * setters scale the recorded widths instead of using fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceTimeBar : MonoBehaviour
{
    private float raceTimeBarTotalWidth;
    private float raceChargeTimeBarTotalWidth;
    public Image raceTimeBar;
    public Image raceChargeTimeBar;

    public void InitRaceTimeBar(float _val = 1f)
    {
        // Widths are captured here, before any resize, because the setters below multiply these
        // totals.
        raceTimeBarTotalWidth = raceTimeBar.rectTransform.sizeDelta.x;
        raceChargeTimeBarTotalWidth = raceChargeTimeBar.rectTransform.sizeDelta.x;

        raceChargeTimeBar.fillAmount = _val;
        raceTimeBar.fillAmount = _val;
    }

    public void AdjustRaceTime(float _redBarValue, float _yellowBarValue, float _maxTime)
    {
        // For example, 15 of a 60 maximum gives a fill of 0.25; Unity clamps fillAmount to the
        // range 0 to 1.
        float ratio = _redBarValue / _maxTime;
        raceTimeBar.fillAmount = ratio;


        ratio = _yellowBarValue / _maxTime;
        raceChargeTimeBar.fillAmount = ratio;
    }

    private void SetRaceTimeBar(float _amount)
    {
        raceTimeBar.rectTransform.sizeDelta = new Vector2(_amount * raceTimeBarTotalWidth, raceTimeBar.rectTransform.sizeDelta.y);
    }

    private void SetRaceChargeTimeBar(float _amount)
    {
        raceChargeTimeBar.rectTransform.sizeDelta = new Vector2(_amount * raceChargeTimeBarTotalWidth, raceChargeTimeBar.rectTransform.sizeDelta.y);
    }
}
