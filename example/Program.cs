// The start: does Unity's part only. It creates the main camera and the Root object with MONController
// (the script Unity starts first), runs a few seconds of frames and prints the log.
// "dotnet run --project example -- <profile> [English|German]" also sets a profile and a language before the
// first frame; the next run restores them.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        MONController controller = new GameObject("Root").AddComponent<MONController>();

        if (args.Length > 0)
        {
            DIContainer.PlayerPrefs.CurrentProfile = args[0];
            controller.Model.CurrentProfile = args[0];
        }
        if (args.Length > 1)
        {
            LocaInitializer.InitLoca(args[1] == "German" ? Languages.German : Languages.English, true);
        }

        for (int frame = 0; frame < 90; frame++)
        {
            Engine.Tick(1f / 30f);
        }

        Debug.Log("Profile: " + controller.Model.CurrentProfile + ", language: " + LocaInitializer.InitedLanguage
            + ", levels requested: " + string.Join(", ", Engine.LoadedLevels));
    }
}
