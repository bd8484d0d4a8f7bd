/*
 * A short-lived bite hitbox that destroys itself 0.2 seconds after being enabled. A hero entering
 * it dies by being eaten unless LostBarrier returns true. A blowfish entering it is removed from
 * the hero's current enemy list and destroyed.
 */
using UnityEngine;
using System.Collections;

public class SharkBite : MonoBehaviour
{
    public GameObject targetObj;

    public void OnEnable()
    {
        // The countdown starts each time the object is enabled, not when it is created.
        StartCoroutine(CloseBite());
    }

    IEnumerator CloseBite()
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    public void OnTriggerEnter2D(Collider2D _collision)
    {
        if (_collision.CompareTag("HERO"))
        {
            // A true result ends the handling here, so there is neither a death nor the shark
            // sound.
            if (PlayManager.instance.hero.LostBarrier())
            {
                return;
            }

            PlayManager.instance.hero.Die(Hero.DIE_TYPE.EAT);
            AudioManager.instance.Play("SOUND_EF_SHARK");
        }
        else if (_collision.CompareTag("FLOATING_VILLIAN"))
        {
            Villian villian = _collision.gameObject.GetComponent<Villian>();
  
            // Only blowfish are eaten; they are taken off the hero's current list before being
            // destroyed.
            if(villian.type == Villian.TYPE.blowfish)
            {
                if(PlayManager.instance.hero.curVillian.Contains(_collision.gameObject))
                {
                    PlayManager.instance.hero.curVillian.Remove(_collision.gameObject);
                }
                Destroy(_collision.gameObject);
            }
        }
    }
}
