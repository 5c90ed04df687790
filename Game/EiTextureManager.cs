/*
 * Registers with GameManager on Awake and loads textures from Resources by name: ei textures under
 * "ei/" by EI_INDEX, item textures under "item/" by COOKITEM.
 */
using UnityEngine;

public class EiTextureManager : MonoBehaviour {

    public string[] textureNameList;
    public string[] itemTextureNameList;

	// Use this for initialization
	void Awake () 
    {
        GameManager.Instance.SetEiTextureManager(this);
	}
	
	// Update is called once per frame
	void Update () 
    {}

    public Texture GetEiTexture(EiObject.EI_INDEX index)
    {
        string texturePath = "ei/";

        Texture resultTexture = Resources.Load(texturePath + textureNameList[(int)index]) as Texture;

        return resultTexture;
    }
	
    public Texture GetItemTexture(CookItem.COOKITEM index ) 
    {
        string texturePath = "item/";

        // Item names are offset by one, so COOKITEM value 1 reads itemTextureNameList[0].
        Texture resultTexture = Resources.Load(texturePath + itemTextureNameList[(int)index-1]) as Texture;

        return resultTexture;
    }
	
}
