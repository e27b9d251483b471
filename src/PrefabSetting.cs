/*
 * Holds inspector-assigned prefabs, sprites and materials. On Awake it publishes itself as
 * GameManager.prefabSetting, replacing any earlier one, so other code can reach them.
 */
using UnityEngine;

public class PrefabSetting : MonoBehaviour {

	public Transform attackField;
	public Transform throwStuff;
	public Transform comboText;
	public Transform woundOnItem;
	public Transform woundOnEnemy;
	public Transform atkCD;
	public Sprite[] woundSprites;
	public Transform soldierBasic;
    public Transform solderNoShadow;
	public Material imgGrayScale;
	public Material imgColorAdd;
	public Material whiteScale;
	public Material blackScale;

	public void Awake(){
		GameManager.instance.prefabSetting = this;
	}
}
