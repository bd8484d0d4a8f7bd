using UnityEngine;
using LitJson;

/// <summary>
/// Hole that kills the hero or costs a barrier, unless the character is SNOWMAN.
/// </summary>
public class Crevasse : SlidingAreaObject
{
	/// <summary>
	/// Records that the hero entered while airborne. Once set, the first grounded stay causes the
	/// damage and clears it, so landing inside the hole still counts, once.
	/// </summary>
	private bool isPlayerFlying;

	public Crevasse()
	{
		isPlayerFlying = false;
	}

	public void OnTriggerEnter2D(Collider2D _collision)
	{
		OnCollision(_collision, false);
	}

	public void OnTriggerStay2D(Collider2D _collision)
	{
		OnCollision(_collision, true);
	}

	public void OnTriggerExit2D(Collider2D _collision)
	{
		// Exit events can arrive while this collider is being disabled, and those are ignored.
		if (!GetComponent<Collider2D>().isActiveAndEnabled) {
			return;
		}

		if (_collision.CompareTag("HERO") && PlayManager.instance.hero.curCrevasse == this.gameObject) {
			PlayManager.instance.hero.curCrevasse = null;
		}
	}

	public void OnCollision(Collider2D _collision, bool isStay)
	{
		if (_collision.CompareTag("HERO")) {
			if (Global.instance.characterType == DataType.HeroType.SNOWMAN) {
				return;
			}

			PlayManager.instance.hero.curCrevasse = this.gameObject;

			if (!PlayManager.instance.hero.isOnGround) {
				isPlayerFlying = true;
				return;
			}

			// A grounded entry causes damage once, on enter. A hero who flew in takes damage on
			// the first grounded stay, which clears the flag for the stays and entries after it.
			if (isPlayerFlying && isStay) {
				isPlayerFlying = false;
				Damage();
			} else if (!isPlayerFlying && !isStay) {
				Damage();
			}
		}
	}

	private void Damage()
	{
		// If the hero has a barrier, that barrier absorbs the fall.
		if (PlayManager.instance.hero.LostBarrier()) {
			return;
		}

		PlayManager.instance.hero.Die(Hero.DIE_TYPE.FALL_IN_HOLE);
	}

	// ========================
	// Json Data Controll
	// ========================
	public override void SetData(JsonData data)
	{
		base.SetData(data);
		if (isFlipX) {
			this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, 1f);
		} else {
			this.transform.localScale = new Vector3(this.transform.localScale.x, this.transform.localScale.y, 1f);
		}

		if (Global.instance.characterType == DataType.HeroType.SNOWMAN) {
			// For SNOWMAN the hole is drawn faded (alpha 93 of 255), because it cannot hurt that
			// character.
			GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 93);
		}
	}

	public override void ToJsonData(JsonWriter writer)
	{
		base.ToJsonData(writer);
	}
}
