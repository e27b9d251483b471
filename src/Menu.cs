using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu scene's script: at start the level pages snap, Game Center signs in, the coin counter
/// follows the coins, the gift box, once open, gives the gift and the random mode shows once opened.
/// </summary>
public class Menu : MonoBehaviour
{
    public ScrollCorrect scroll;
    public BoxView box;
    public CoinSet coins;
    public GameObject randomBtn;

    void Start()
    {
        scroll.init();
        GameCenterManager.instance.enabled = true;
        coins.setCoin(GameManager.instance.setting.myCoin);
        GameManager.instance.setting.onCoinChange = coins.setCoin;
        box.onEnd = () => { if (GameManager.instance.setting.onGift()) box.showWarning(); };
        randomBtn.SetActive(SceneSetting.instance.randomOpened);
    }

    /// A random scene, paid from its own SceneUnit, loaded through the loading scene.
    public void onClickRandom()
    {
        SceneSetting ss = SceneSetting.instance;
        string scene = ss.pickRandowmScene();
        List<SceneUnit>[] lists = { ss.easyList, ss.normalList, ss.hardList };
        for (int i = 0; i < lists.Length; i++)
        {
            int idx = lists[i].FindIndex(u => u.sceneName == scene);
            if (idx >= 0)
            {
                ss.setCurLevel(i, idx);
                break;
            }
        }
        AppLoaderModule.instance.loadScene(scene);
    }

    void OnDestroy()
    {
        GameManager.instance.setting.onCoinChange = null;
    }
}
