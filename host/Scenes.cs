/*
 * Maps twelve scene names to build indices 0 to 11 and to the method that builds each scene; four
 * of the builders come from AchievementScenes and four from SampleScenes.
 */
using UnityEngine;

// Registers every scene builder under its name and build index, as Unity's build settings list them.
public static class Scenes
{
    public static void RegisterAll()
    {
        // Unity loads the scene at build index 0 first when the app starts, so the launch screen
        // is what opens.
        EngineHost.RegisterScene("LaunchScreen", 0, LaunchScene.Build);
        EngineHost.RegisterScene("Game", 1, GameScene.Build);
        EngineHost.RegisterScene("MainMenu", 2, MenuScene.Build);
        EngineHost.RegisterScene("ParentUserCustom", 3, ParentScene.Build);
        EngineHost.RegisterScene("SingleAchievement", 4, AchievementScenes.BuildSingleAchievement);
        EngineHost.RegisterScene("LevelGot", 5, AchievementScenes.BuildLevelGot);
        EngineHost.RegisterScene("Achievements", 6, AchievementScenes.BuildAchievements);
        EngineHost.RegisterScene("Enciclopedia", 7, AchievementScenes.BuildEnciclopedia);
        EngineHost.RegisterScene("LocalHTML", 8, SampleScenes.BuildLocalHTML);
        EngineHost.RegisterScene("TopScene", 9, SampleScenes.BuildTopScene);
        EngineHost.RegisterScene("DebugTTS", 10, SampleScenes.BuildDebugTTS);
        EngineHost.RegisterScene("TestWebRequest", 11, SampleScenes.BuildTestWebRequest);
    }
}
