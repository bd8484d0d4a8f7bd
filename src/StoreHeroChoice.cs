/*
 * Groups the hero store buttons so that selecting one can first clear every check mark.
 */
using UnityEngine;

public class StoreHeroChoice : MonoBehaviour {

    public StoreButtonHero[] buttons;
    
    public void ClearHeroChoice()
    {
        for(int i = 0; i < buttons.Length; i++)
        {
            buttons[i].iconCheck.SetActive(false);
        }
    }
}
