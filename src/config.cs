/*
 * Shared constants: object tags, gun type ids, PlayerPrefs keys, scene names, resource paths and
 * leaderboard ids. The const keys are fixed at compile time, while the static string fields
 * further down can still be reassigned at run time. Some key strings are also written out
 * literally elsewhere, as AudioController does with "musicOn" and "effectOn", so such a key must
 * stay the same in both places.
 */
using UnityEngine;
using LitJson;
public class Config{
    public const string TAG_ENEMY = "Enemy";
    public const string TAG_THROWN = "ThrowStuff";
    public const string TAG_ITEM = "Item";
    public const string TAG_ROBOT = "Robot";
    public const string TAG_PART = "SoldierPart";
    public const int GUN_NORMAL =  0;
    public const int GUN_MACHINE = 1;
    public const int GUN_AK = 2;
    public const string CACHE_WEAPON =  "cacheWeapon";
    public const string CACHE_GUIDE_EQUIP = "guideEquip";
    public const string CACHE_GUIDE_CHANGE_GUN= "guideChangeGun";
    public const string CACHE_GUIDE_LOAD = "guideLoadBullet";
    public const string CACHE_GUIDE_SUPPLY = "guideSupply";

    public const string CACHE_BEST_TIME = "bestTime";
    public const string CACHE_BEST_COMBO = "bestCombo";
    public const string CACHE_BEST_SCORE = "bestScore";
    public const string CACHE_BEST_RANDOM_SCORE = "bestRandomScore";

    public const string LAST_EASY_LEVEL = "lastEasyLevel";
    public const string LAST_NORMAL_LEVEL = "lastNormalLevel";
    public const string LAST_HARD_LEVEL = "lastHardLevel";
    /// <summary>
    /// These keys store silence flags, so the value 0 means the sound is on.
    /// </summary>
    public const string CACHE_MUSIC_ON = "musicOn";
    public const string CACHE_EFFECT_ON = "effectOn";
    public const string CACHE_ISFIRST = "isFirst";
    public const string CACHE_RANDOWM_OPEN = "randomOpen";

    /// <summary>
    /// Static and null until some code assigns it.
    /// </summary>
    public static JsonData weaponDoc;
    public enum SceneName{
		Openning,
		OldShop,
		CheKu,
		Guide
    }

	public static string LANGUAGE_PATH = "language";

	/// <summary>
	/// A negative x scale mirrors an object horizontally.
	/// </summary>
	public static Vector3 TOWARDS_RIGHT_SCALE = new Vector3(-1,1,1);

	public static string PATH_DOC = "doc";

	public static string CACHE_VIDEO_TIME = "VideoAvailableTime";
	public static string CACHE_24COUNTER = "Counter24";
	public static string CACHE_VIDEO_COUNTER = "VideoCounter";
	public static string CACHE_GIFT_COUNTER = "giftCounter";
	public static string CACHE_NONE_GIFT = "noneGift";
	public static string CACHE_MY_COIN = "myCoin";

	public static string GC_LEVEL_SCORE_AMOUNT = "LevelScoreAmount";
	public static string GC_RANDOM_SCORE_AMOUNT = "RandomScoreAmount";

	/// <summary>
	/// Null until assigned.
	/// </summary>
	public static string SUPPORT_ADDRESS;
}
