/*
 * Shows a character portrait in a UI Image. A characterType of 0 stands for the globally selected
 * character, and a repeat load of the same type returns early while a sprite is present.
 */
using UnityEngine;
using UnityEngine.UI;






public class HeroSpriteLoader : MonoBehaviour {

    #region preData

    public Image loadedHero;

    [HideInInspector]
    public int characterType;

    #endregion

    #region Unity functions

    private void Start()
    {
        // A nonzero type set before Start keeps Start from overriding it.
        if(characterType == 0)
        {
            characterType = (int)Global.instance.characterType;

			loadedHero.sprite = Global.instance.GetCharacterSprite (characterType);
			loadedHero.enabled = true;
        }
    }
    #endregion

    #region Load Method

    public void DestroyHero()
    {
        loadedHero.sprite = null;
        loadedHero.enabled = false;
        // Resetting to 0 makes the next load fill the image again.
        characterType = 0;

    }

    public void LoadUICharacter(DataType.HeroType currentType){
		LoadUICharacter( (int)currentType );
	}

	public void LoadUICharacter(int _characterType){
		if (_characterType == 0)
		{
			_characterType = (int)Global.instance.characterType;
		}
		if (characterType == _characterType && loadedHero.sprite != null)
		{
			return;
		}
		characterType = _characterType;

		loadedHero.sprite = Global.instance.GetCharacterSprite (characterType);
		loadedHero.enabled = true;
	}

    /// <summary>
    /// Gray tints the image, while white leaves the sprite's own colors unchanged.
    /// </summary>
    public void SetGrayScale(bool isGray)
    {
        if(isGray)
        {
             loadedHero.color = Color.gray;
        }
        else
        {
            loadedHero.color = Color.white;
        }
    }

    #endregion
}
