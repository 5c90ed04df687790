/*
 * A click toggles the SmoothMoves sprite between the atlas textures "bg_cloud" and "sky_01"; any
 * other current texture switches to "bg_cloud".
 */
using UnityEngine;

public class ChangeBG : MonoBehaviour 
{
	public SmoothMoves.Sprite _sprite;
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	void OnClick()	
	{
		if(_sprite.textureGUID == _sprite.atlas.GetTextureGUIDFromName("bg_cloud"))
		{
			_sprite.SetTextureGUID(_sprite.atlas.GetTextureGUIDFromName("sky_01"));
		}else
		{
			_sprite.SetTextureGUID(_sprite.atlas.GetTextureGUIDFromName("bg_cloud"));
		}
	}
}
