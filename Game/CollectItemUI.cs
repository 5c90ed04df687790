/*
 * One cell of the collection book. SetItem fills it from an EI_INDEX: the texture, a scale change
 * for some index ranges, full colour or a dim black silhouette with a question mark when
 * uncollected, and the new icon. A click on a collected cell opens the detail panel at
 * itemCountIndex and marks the entry read, and Update hides the new icon once DataManager stops
 * reporting it as new.
 */
using UnityEngine;

public class CollectItemUI : MonoBehaviour 
{
	public EiObject.EI_INDEX index;
	public UITexture _texture;
	public GameObject questionMark;

	public GameObject newIcon;
	
	public int itemCountIndex;

	bool bCollect;
	float checkCurTime;

	void Start () 
	{
	}
	
	void Update () 
	{
		checkCurTime += Time.deltaTime;
		// checkCurTime is never reset, so after the first 0.3 seconds the check runs every frame.
		if (checkCurTime > 0.3f && newIcon != null && newIcon.activeSelf)
		{
			if (!DataManager.Instance.IsNewCollectEi(index))
			{
				newIcon.SetActive(false);
			}
		}
	}

	void OnEnable()
	{
	}

	public void SetItem(EiObject.EI_INDEX _index, bool _bCollect, int itemCount, bool newCollect)
	{
		_texture.mainTexture = GameManager.Instance.GetEiTextureManager().GetEiTexture(_index);
		_texture.MakePixelPerfect();
		// The scale multiplies the current localScale: a scale of 1 becomes 1.24 here, or 0.85 in
		// the two cases below.
		if(_index >= EiObject.EI_INDEX.SOUTSOUTSUI  &&
			_index <= EiObject.EI_INDEX.SINWABIYORI)
		{
			Vector3 originalScale = gameObject.transform.localScale; 
			transform.localScale =originalScale * 1.24f;
		}
		if(_index >= EiObject.EI_INDEX.JIGOKUGATANI  &&
			_index <= EiObject.EI_INDEX.IKAREINOYUKEMURI)
		{
			Vector3 originalScale = gameObject.transform.localScale; 
			transform.localScale =originalScale * 0.85f;
		}
		if(_index == EiObject.EI_INDEX.EINOMURE)
		{
			Vector3 originalScale = gameObject.transform.localScale; 
			transform.localScale = originalScale * 0.85f;
		}
		
		// Position among the collected entries, handed to the detail panel on click.
		itemCountIndex = itemCount;
		if(_bCollect)
		{
			_texture.color = Color.white;
			_texture.alpha = 1;
			questionMark.SetActive(false);
		}
		else
		{
			_texture.color = Color.black;
			_texture.alpha = 0.4f;
			questionMark.SetActive(true);
		}
		index = _index;
		bCollect= _bCollect;
		
		// Uncollected cells lose their click sound; OnClick ignores them too.
		if(!bCollect)
		{
			GetComponent<UIButtonSound>().enabled = false;
		}
		
		// Some cells have no new icon, so the rest of the setup stops here.
		if(newIcon == null)
		{
			return;
		}
		if(newCollect)
		{
			newIcon.SetActive(true);
		}
		else
		{
			newIcon.SetActive(false);
		}
	}

	void OnClick()
	{
		if (bCollect)
		{
			GameManager.Instance.GetCollectPanel().PopupDetailPanel(itemCountIndex);
			DataManager.Instance.ReadNewCollectEi(index);
			if (newIcon != null)
			{
				newIcon.SetActive(false);
			}
		}
	}
}
