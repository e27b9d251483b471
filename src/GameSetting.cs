/*
 * Keeps the inspector-tuned game values, the sound clips and the player's coin balance, and
 * handles in-app purchases. Awake registers the first instance with GameManager, uses the Android
 * product list, sets up the store's price and purchase callbacks and asks for every product's
 * price. Coins come from purchases, watched videos, the gift and direct grants or spends; each
 * change is saved to PlayerPrefs, and most paths raise onCoinChange. Video and gift rewards are
 * granted only when BackgroundTimeCount allows them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PathologicalGames;

public class GameSetting : MonoBehaviour {

	/// <summary>
	/// 游戏时间
	/// </summary>
	public  float loadingTime = 1.5f;
	/// <summary>
	/// 时子弹时间
	/// </summary>
	public  float slowTime = 10f;
	/// <summary>
	/// 不同难度时我方的弹药量
	/// </summary>
	public  int[] bulletsCount;
	/// <summary>
	/// 每击度的加分
	/// </summary>
	public int comboBonus;
	/// <summary>
	/// 每多少击，给予加分
	/// </summary>
	public int comboBonusTime;
	/// <summary>
	/// 连击倍数阶段，里面保存的是倍数转折点,
	/// </summary>
	public  int[] comboStage;
	/// <summary>
	/// 子弹保持不变的时长
	/// </summary>
	public  float unbreakableTime;
	/// <summary>
	/// 重投币倒计时
	/// </summary>
	public int rewindCountDown = 10;
	public AudioClip countDownAudio;
	public AudioClip loadAudio;
	public AudioClip shootAudio;
	public AudioClip backAudio;
	public AudioClip changeAudio;
	public AudioClip countAudio;
	public AudioClip failAudio;
	public AudioClip btnAudio;
	public AudioClip coinAudio;
	public AudioClip breakAudio;
	public AudioClip winAudio;
	public AudioClip throwCoinAudio;
	public AudioClip typeAudio;
	public AudioClip[] manCryAudios;

	private int count;

	public string[] IPAProductIds;
	public string[] IPAProductIdsAndroid;
	public string[] IPAProductIdsIOS;
	public int[] IPACoins;
	private Dictionary <string , string> IPAPriceStr;
	private int _myCoin;
	public int myCoin{ 
		get{ return _myCoin; }
	}
	public int videoCoinEachDay = 3;
	public int videoCoinCD = 300;
	public int giftCoin = 200;
	public int videoCoin;
	public int rewindConsume;



	public Action<int> onCoinChange;
	/// <summary>
	/// Parallel to IPAProductIds and IPACoins by index and passed as the amount to the purchase
	/// log, so a product index must stay below its four entries.
	/// </summary>
	private int[] coinRmb = new int[]{ 6 , 12 , 30 , 60};
	public void Awake(){
		if (GameManager.instance.setting == null) {
			GameManager.instance.setting = this;
			IPAProductIds = IPAProductIdsAndroid;
			CrazyAntIAP.InitQueryFinishCallback(queryPrice);
			CrazyAntIAP.InitTransactionFinishCallback(deal);
			IPAPriceStr = new Dictionary <string , string> ();
			for (int i = 0; i < IPAProductIds.Length; i++) {
				CrazyAntIAP.QueryPrice(IPAProductIds [i]);
			}
			_myCoin = PlayerPrefs.GetInt (Config.CACHE_MY_COIN);
		}
	}

	/// <summary>
	/// Only the first price received for an item id is kept; later answers for the same id are
	/// ignored.
	/// </summary>
	public void queryPrice(string json){
		ProductInfo info = SimpleJson.SimpleJson.DeserializeObject<ProductInfo> (json);
		if (!IPAPriceStr.ContainsKey (info.ItemID)) {
			IPAPriceStr.Add (info.ItemID, info.PriceString);
		}
	}
	/// <summary>
	/// Maps the bought product id to its index; an unknown id grants nothing, otherwise
	/// IPACoins[index] is added, saved, announced and logged.
	/// </summary>
	public void deal(string productId){

		int index = - 1;
		for (int i = 0; i < IPAProductIds.Length; i++) {
			if (IPAProductIds [i] == productId) {
				index = i;
				break;
			}
		}
		if (index < 0) {
			return;
		}
		_myCoin += IPACoins [index];
		PlayerPrefs.SetInt (Config.CACHE_MY_COIN, _myCoin);
		GameManager.instance.audioController.play (coinAudio);
		if (ProBoxModule.instance != null) {
			string shareStr = common.TextUtil.toRichText (common.DataManager.instance.doc ["text43"].ToString (), IPACoins [index].ToString ());
			ProBoxModule.instance.show (shareStr);
		}
		Obberel.AppLogger.onBuy ("taptap", productId, 1, coinRmb[index],"@last");
		 PlayerPrefs.SetInt (Config.CACHE_MY_COIN, _myCoin);
		if (onCoinChange != null) {
			onCoinChange (_myCoin);
		}
	}

	public void onVideoComplete(){
		if (BackgroundTimeCount.instance.onGetVideoCoin ()) {
			_myCoin += videoCoin;
			PlayerPrefs.SetInt (Config.CACHE_MY_COIN, _myCoin);
			GameManager.instance.audioController.play (coinAudio);
		
			if (ProBoxModule.instance != null) {
				string shareStr = common.TextUtil.toRichText (common.DataManager.instance.doc ["text43"].ToString (), videoCoin.ToString ());
				ProBoxModule.instance.show (shareStr);
			}
			if (onCoinChange != null) {
				onCoinChange (_myCoin);
			}
		}
	}
	public bool onGift(){
		
		if(!BackgroundTimeCount.instance.giftAvailable)
		{
			return false;
		}
		_myCoin += giftCoin;
		PlayerPrefs.SetInt (Config.CACHE_MY_COIN, _myCoin);
		BackgroundTimeCount.instance.onGetGift ();
		GameManager.instance.audioController.play (coinAudio);
		if (onCoinChange != null) {
			onCoinChange (_myCoin);
		}
		
		
		return true;
	}
	/// <summary>
	/// Returns the cached price, or an empty string while it is unknown and asks again, so a later
	/// call can show the price once the callback fills it.
	/// </summary>
	public string getPrice(int idx){
		
		string productId = IPAProductIds [idx];
		string price;
		if (IPAPriceStr.TryGetValue (productId, out price)) {
			return price;
		}
		CrazyAntIAP.QueryPrice (productId);
		return string.Empty;

	}
	public string getPrice(string productId){
		string price;
		if (IPAPriceStr.TryGetValue (productId, out price)) {
			return price;
		}
		CrazyAntIAP.QueryPrice (productId);
		return string.Empty;
	}
	/// <summary>
	/// Cost doubles with each rewind, e.g. rewindConsume 50 with rewindTime 2 costs 50*4 = 200;
	/// this path saves the balance but does not raise onCoinChange.
	/// </summary>
	public int buyRewind(){
		_myCoin-= rewindConsume* (int)(Mathf.Pow(2 , GameManager.instance.rewindTime));
		PlayerPrefs.SetInt (Config.CACHE_MY_COIN, _myCoin);
		return _myCoin;
	}
	/// <summary>
	/// Adds the signed amount as given, so a spend must pass a negative value; the timer state is
	/// saved along with the balance.
	/// </summary>
	public int coinConsume(int coin){
		_myCoin+= coin;
		PlayerPrefs.SetInt (Config.CACHE_MY_COIN, _myCoin);
		BackgroundTimeCount.instance.Record ();
		if (onCoinChange != null) {
			onCoinChange (_myCoin);
		}
		return _myCoin;
	}
	public int onGetCoin(int coin){
		_myCoin+= coin;
		PlayerPrefs.SetInt (Config.CACHE_MY_COIN, _myCoin);
		BackgroundTimeCount.instance.Record ();
		if (onCoinChange != null) {
			onCoinChange (_myCoin);
		}
		return _myCoin;
	}

	/// <summary>
	/// Hands out the clips in turn, e.g. with three clips 0, 1, 2, 0 again.
	/// </summary>
	public AudioClip getManCryAudio(){
		AudioClip clip = manCryAudios [count];
		count++;
		if (count >= manCryAudios.Length) {
			count = 0;
		}
		return clip;
	}
}
