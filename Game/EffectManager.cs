/*
 * Spawns visual effect prefabs on request. On Awake the component registers itself with the
 * GameManager singleton, so other code reaches it through GameManager rather than holding a direct
 * reference. PlayEffect then chooses a prefab by EFFECT_TYPE, moves the spawn point by a fixed
 * offset for some types, and clones the prefab, twice for THUNDER and NEW_WATER. The clones are
 * not tracked or destroyed here.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {


	/// <summary>
	/// The numbers in the trailing comments match the implicit enum values 0 to 10, so inserting or
	/// reordering members changes the integer value of every later member.
	/// </summary>
	public enum EFFECT_TYPE
	{
		WATER,		// 0:水エフェクト
		SMOKE,		// 1:スモークエフェクト
		POWDER,		// 2:粉エフェクト
		BLOOD,		// 3:血
		COLOR_PAINT,// 4:カラーペイントエフェクト
		HORROR,     // 5:事故ったあとのエフェクト
		ANIMAL,		// 6:動物アイコンの近くに出るエフェクト
		DIRT_GAS,// 7:汚れが出るエフェクト

		WHITE_GAS,		// 8:white gas
		THUNDER,		// 9:雷

		NEW_WATER,		// 10:new water effect

		SMOKE_WHITE,	// え゛て゛る゛

		FRAME,			// 外枠
		MACHINE_EFFECT, // 機械
		DOKUSHIN,		// 毒身
		CREAM,			// クリーム
		ETERU,			// 果て
		RECIPE,			// 自由に決められる
		ITO,			// 糸
		OHUKURO,		// おふくろ

	};
	


	/// <summary>
	/// Prefab templates assigned in the Unity inspector and cloned by PlayEffect. If one is left
	/// unassigned, Instantiate throws when its type is played.
	/// </summary>
	public GameObject waterEffect;
	public GameObject smokeEffect;
	public GameObject powderEffect;
	public GameObject animalEffect;
	public GameObject bloodEffect;
    public GameObject colorPaintEffect;
	public GameObject horrorEffect;
    public GameObject dirtEffect;
    public GameObject whiteGasEffect;
    public GameObject thunderEffect;
    public GameObject newWaterEffect;
    public GameObject smokeWhiteEffect;
    public GameObject frameEffect;
    public GameObject machineEffect;
    public GameObject dokushinEffect;

    public GameObject creamEffect;
    public GameObject eteruEffect;
    public GameObject recipeEffect;
    public GameObject itoEffect;
    public GameObject ohukuroEffect;

	void Awake()
	{
		// Registering in Awake puts the reference in place before any object's Start runs.
		// GameManager.Instance must already exist at this point.
		GameManager.Instance.SetEffectManager(this); 
	}

    /// <summary>
    /// pos is a Vector3 struct passed by value, so the offsets added below never alter the caller's
    /// vector. A type with no matching case spawns nothing.
    /// </summary>
    public void PlayEffect(EFFECT_TYPE index, Vector3 pos)
    {
        switch (index)
        {
            case EFFECT_TYPE.WATER:
                {
                    // The water effect spawns 100 units below the requested point, so (0, 0, 0)
                    // becomes (0, -100, 0).
                    pos.y -= 100;
                    Instantiate(waterEffect, pos, Quaternion.identity);
                }
                break;
            case EFFECT_TYPE.SMOKE:
                {
                    Instantiate(smokeEffect, pos, Quaternion.identity);
                }
                break;
            case EFFECT_TYPE.POWDER:
                {
                    Instantiate(powderEffect, pos, Quaternion.identity);   
                }
                break;
            case EFFECT_TYPE.BLOOD:
                {
                    // The blood effect spawns 400 units above the requested point.
                    pos.y += 400;
                    Instantiate(bloodEffect, pos, Quaternion.identity);   
                }
                break;
            case EFFECT_TYPE.COLOR_PAINT:
                {
                }
                break;
            case EFFECT_TYPE.ANIMAL:
                {
                    Instantiate(animalEffect, pos, Quaternion.identity);   
                }
                break;
            case EFFECT_TYPE.HORROR:
                {
                    pos.y -= 100;
                    Instantiate(horrorEffect, pos, Quaternion.identity);
                }
                break;
            case EFFECT_TYPE.DIRT_GAS:
                {
                    Instantiate(dirtEffect, pos, Quaternion.identity);
                }
                break;
            case EFFECT_TYPE.WHITE_GAS:
                {
                    Instantiate(whiteGasEffect, pos, Quaternion.identity);
                }
                break;
            case    EFFECT_TYPE.THUNDER:
                {
                    // Two bolts are spawned with mirrored rotations. Only x is restored before the
                    // second spawn, so y stays lowered for both: from (0, 0, 0) the bolts land at
                    // (150, -400, 0) and (0, -400, 0).
                    pos.x += 150;
                    pos.y -= 400;
                    Instantiate(thunderEffect, pos, Quaternion.Euler(58, 90, 90));
                    pos.x -= 150;
                    Instantiate(thunderEffect, pos, Quaternion.Euler(68, 270, 270));
                }
                break;
            case EFFECT_TYPE.NEW_WATER:
                {
                    // Adding 100 and then subtracting 200 places one copy above the requested
                    // point and one below it, so y = 0 gives copies at 100 and -100.
                    pos.y += 100;
                    Instantiate(newWaterEffect, pos, Quaternion.identity);
                    pos.y -= 200;
                    Instantiate(newWaterEffect, pos, Quaternion.identity);
                }
                break;
            case EFFECT_TYPE.SMOKE_WHITE:
                {
                    Instantiate(smokeWhiteEffect, pos, Quaternion.identity);
                }
                break;
            case EFFECT_TYPE.FRAME:
                {
                    // From here on, each clone takes the rotation stored on its prefab instead of
                    // identity, so the orientation set on the asset is kept.
                    Instantiate(frameEffect, pos, frameEffect.transform.localRotation);
                }
                break;
            case EFFECT_TYPE.MACHINE_EFFECT:
                {
                    Instantiate(machineEffect, pos, machineEffect.transform.localRotation);
                }
                break;
            case EFFECT_TYPE.DOKUSHIN:
                {
                    Instantiate(dokushinEffect, pos, dokushinEffect.transform.localRotation);
                }
                break;

            case EFFECT_TYPE.CREAM:
                {
                    Instantiate(creamEffect, pos, creamEffect.transform.localRotation);
                }
                break;
            case EFFECT_TYPE.ETERU:
                {
                    Instantiate(eteruEffect, pos, eteruEffect.transform.localRotation);
                }
                break;
            case EFFECT_TYPE.RECIPE:
                {
                    Instantiate(recipeEffect, pos, recipeEffect.transform.localRotation);
                }
                break;
            case EFFECT_TYPE.ITO:
                {
                    // This effect spawns 200 units above the requested point.
                    pos.y += 200;
                    Instantiate(itoEffect, pos, itoEffect.transform.localRotation);
                }
                break;
            case EFFECT_TYPE.OHUKURO:
                {
                    Instantiate(ohukuroEffect, pos, ohukuroEffect.transform.localRotation);
                }
                break;
        }
    }
	
	void OnGUI()
	{
	
	}	
}
