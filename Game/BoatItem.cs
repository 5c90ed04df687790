/*
 * Stage-selection item whose itemIndex is its boat stage. It remembers the character sprite's
 * original name so ChangeCharacterIllust can switch to the "_dark" variant of that name and Reset
 * can put the original back.
 */
using UnityEngine;

public class BoatItem : BaseItem
{
	public enum BOAT_ITEM
	{
		STAGE_0,
		STAGE_1,
		STAGE_2,
		STAGE_3,
		STAGE_4,
		STAGE_5,
		STAGE_6,
	}

	public BOAT_ITEM boatIndex;
	string characterSpriteName;
	UISprite characterSprite;
	public string yamiName;
	public string yamiDesc;

	protected override void OnStart () 
	{
		characterSprite = transform.FindChild("character").FindChild("sprite").GetComponent<UISprite>();
		characterSpriteName = characterSprite.spriteName;
		itemIndex = (int)boatIndex;
		base.OnStart();
	}

	public string GetCharacterSpriteName()
	{
		return characterSpriteName;	
	}

	public void ChangeCharacterIllust(bool bDark)
	{
		characterSprite.gameObject.SetActive(false);
		// A sprite named X becomes X_dark when bDark is true, and X again when false.
		characterSprite.spriteName = bDark ? characterSpriteName+"_dark" : characterSpriteName;
		characterSprite.gameObject.SetActive(true);
	}

	public void Reset()
	{
		// Reset can be called before OnStart has run, so the sprite and its original name are
		// looked up here first.
		if (characterSprite == null)
		{
			characterSprite = transform.FindChild("character").FindChild("sprite").GetComponent<UISprite>();
			characterSpriteName = characterSprite.spriteName;
		}
		else if(characterSprite.spriteName == characterSpriteName)
		{
			return;
		}
		gameObject.SetActive(false);
		characterSprite.spriteName = characterSpriteName;
		gameObject.SetActive(true);
	}
}
