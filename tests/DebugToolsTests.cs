/*
 * Checks the debug and editor helper scripts in play on a booted game. The cheat menu removes
 * itself and ignores GUI presses. The other tools do their one-time work without logging errors,
 * and the edit-mode scripts stay idle.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DebugToolsTests : GameTest
{
    /// <summary>
    /// Boot returns the game controller, whose m_ClipCamera the second test replaces with its own
    /// object.
    /// </summary>
    private readonly MONController m_controller;

    public DebugToolsTests()
    {
        m_controller = Boot();
    }

    [Fact]
    public void TheCheatMenuDestroysItselfBeforeItsFirstGUIAndTakesNoClick()
    {
        GameObject cheats = Make("CheatMenu");
        cheats.SetActive(false);
        CheatMenu menu = cheats.AddComponent<CheatMenu>();
        Set(menu, "m_menuCollider", cheats.AddComponent<BoxCollider>());
        Set(menu, "m_overlay", cheats.AddComponent<UISprite>());
        cheats.SetActive(true);
        // These presses come before the first tick, by which time the menu has destroyed itself,
        // so the language stays English.
        Engine.PressGUIButton("Open/Close");
        Engine.PressGUIButton("General");
        Engine.PressGUIButton("Language: DE");
        Engine.Tick(0.02f);

        // Assert.False here relies on the Object bool conversion, which is false once the object
        // is destroyed.
        Assert.False(cheats);
        Assert.Equal(Languages.English, LocaInitializer.InitedLanguage);
    }

    [Fact]
    public void TheDebugToolsRunAsWrittenAndEditModeScriptsStayIdleWhilePlaying()
    {
        // Clearing the log lets the final check see only lines from this test.
        Log.Clear();
        GameObject clipCamera = Make("ClipCamera");
        clipCamera.SetActive(false);
        m_controller.m_ClipCamera = clipCamera;
        GameObject tools = Make("DebugTools");
        tools.AddComponent<DebugOutput>();
        tools.AddComponent<ActivateClipCam>();
        // Adding ActivateClipCam switches the clip camera on at once. Destroying the tools object
        // at the end switches it off again.
        Assert.True(clipCamera.activeSelf);
        GameObject previewCamera = Make("PreviewCam");
        previewCamera.AddComponent<PreviewCamHandler>();
        GameObject blur = Make("Blur");
        blur.AddComponent<MeshRenderer>();
        blur.AddComponent<BlurController>().SetBlurValue(0.5f);

        BoxCollider target = Make("Target").AddComponent<BoxCollider>();
        target.size = new Vector3(200, 100, 1);
        target.center = new Vector3(10, 20, 0);
        GameObject emitter = Make("Emitter");
        emitter.AddComponent<ParticleSystem>();
        ResizeEmitter resizeEmitter = emitter.AddComponent<ResizeEmitter>();
        Set(resizeEmitter, "m_targetCollider", target);
        Set(resizeEmitter, "m_randomDelay", true);
        ResizeSprite resizeSprite = Make("Frame").AddComponent<ResizeSprite>();
        Set(resizeSprite, "m_targetCollider", target);
        Set(resizeSprite, "m_borderSize", 10);

        TutorialScreenColliderManager tutorial = Make("TutorialColliders").AddComponent<TutorialScreenColliderManager>();
        GameObject tile = Make("BridgeTile");
        tile.SetActive(false);
        GameObject tilePreview = Make("Preview", tile);
        Set(tile.AddComponent<MinigameBridgeTileEditor>(), "m_previews", new List<GameObject> { tilePreview });
        tile.SetActive(true);

        Debug.Log("a line for the debug output");
        Run(0.2f);

        Assert.False(previewCamera);
        Assert.Equal(new Vector3(10, 20, 0), emitter.transform.localPosition);
        Assert.Equal(new Vector3(200, 100, 1), emitter.transform.localScale);
        Assert.InRange(emitter.GetComponent<ParticleSystem>().startDelay, 0f, 5f);
        UISprite frame = resizeSprite.GetComponent<UISprite>();
        Assert.Equal(new Vector3(10, 20, 0), resizeSprite.transform.localPosition);
        // The frame sits at the collider's centre and is its 200 by 100 plus the border of 10 on
        // each dimension.
        Assert.Equal((210, 110), (frame.width, frame.height));
        Assert.False(tutorial.enabled);
        Assert.False(tilePreview.activeSelf);
        Assert.DoesNotContain(Log, l => l.StartsWith("Error") || l.StartsWith("Exception"));

        Object.Destroy(tools);
        Engine.Tick(0.02f);
        Assert.False(clipCamera.activeSelf);
    }
}
