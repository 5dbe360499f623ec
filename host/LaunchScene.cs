using UnityEngine;
using UnityEngine.EventSystems;
using static SceneKit;

// Builds the LaunchScreen scene (build index 0): the kept MainManager object, the loading screen, a camera and an EventSystem.
public static class LaunchScene
{
    public static void Build()
    {
        // MainManagerController keeps its object across loads and nothing removes a second one, so a
        // relaunch (home button, parents' area) reuses the MainManager that is still there.
        GameObject main = GameObject.FindGameObjectWithTag("MainManager");
        if (main == null)
        {
            main = Obj("MainManager");
            main.tag = "MainManager";
            Add<MainManagerController>(main);
        }

        // The loading screen sits under MainManager so it outlives the load of the menu: LaunchScreen
        // fades it out after that load and then destroys it.
        GameObject screen = Obj("LaunchScreen", main);
        Add<CanvasGroup>(screen);
        Add<ServerApi>(screen);
        Add<LoadTextsFromApi>(screen).buildVersion = 1;
        Add<CheckConnection>(screen);
        Add<LaunchScreen>(screen).percents = Label("percents", screen, "0%");

        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<EventSystem>(Obj("EventSystem"));
    }
}
