using UnityEngine;

/// <summary>
/// Stands in for the menu script the first commit lacks: at start the level pages snap, Game
/// Center signs in, the coin counter follows the coins and the gift box, once open, gives the gift.
/// </summary>
public class Menu : MonoBehaviour
{
    public ScrollCorrect scroll;
    public BoxView box;
    public CoinSet coins;

    void Start()
    {
        scroll.init();
        GameCenterManager.instance.enabled = true;
        coins.setCoin(GameManager.instance.setting.myCoin);
        GameManager.instance.setting.onCoinChange = coins.setCoin;
        box.onEnd = () => { if (GameManager.instance.setting.onGift()) box.showWarning(); };
    }
}

/// A level button of the menu: an opened level is picked and loaded through the loading scene.
public class LevelButton : MonoBehaviour
{
    public Level level;
    public int idx;

    public void onClick()
    {
        if (!SceneSetting.instance.isLevelOpen(level) || idx > PlayerPrefs.GetInt(SceneSetting.instance.getCacheName(level))) return;
        SceneSetting.instance.setCurLevel((int)level, idx);
        AppLoaderModule.instance.loadScene(SceneSetting.instance.curSceneSetting.sceneName);
    }
}
