using UnityEngine;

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
