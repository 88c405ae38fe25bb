/*
 * Holds the inspector data for one collectible; cllcName looks up the localized name for
 * characterId and formats it into the modifier string chosen by cType.
 */
using UnityEngine;

public class Collectible : MonoBehaviour {

	[HideInInspector]
	public int id;
	public int characterId;
	public CollectibleType cType;
	public CollectibleRarity cRarity;
	public int minLv;
	public int maxLv;

	public int trunkSkinTerms;
	public int budSkinTerms;

	public string cllcName{
		get{
			string desc = LanguageManager.instance.GetCollectibleName (characterId);
			desc = string.Format (LanguageManager.instance.GetCollectibleModifier (cType), desc);
			return desc;
		}
	}
}
