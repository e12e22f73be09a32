/*
 * Drives the bonus-content screens through the engine stub. Each test builds a small scene of game
 * objects, fills the screen script's fields by their names with Set, activates it and advances
 * simulated time with Engine.Tick or Run before asserting on visible state. The screens covered
 * are the start-screen hand-over, paged concept art, the indexed letter list, picture preview and
 * export, song playback and export, and the scrolling credits. The two export tests point HOME at
 * a new temporary directory and restore the old value in a finally block, so files land under its
 * Pictures and Music folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusContentTests : GameTest
{
    public BonusContentTests()
    {
        Boot();
    }

    /// <summary>A bonus screen as its level holds it: inactive until its fields are set, with its Enter and Leave animations.</summary>
    private T BonusScreen<T>(string name, out GameObject root) where T : MonoBehaviour
    {
        root = Make(name);
        root.SetActive(false);
        Animation animation = root.AddComponent<Animation>();
        // Both clips last 0.5 s. A Close followed by Run(0.6f) must leave the screen inactive,
        // which is 0.1 s past the end of the Leave clip.
        animation.AddClip(new AnimationClip { length = 0.5f }, "Enter");
        animation.AddClip(new AnimationClip { length = 0.5f }, "Leave");
        return root.AddComponent<T>();
    }

    [Fact]
    public void TheBonusContentHandsItselfToTheStartScreenAndWaitsThereHidden()
    {
        GameObject startScreen = Make("Menu_Start");
        startScreen.AddComponent<StartScreenManager>();
        GameObject bonus = Make("BonusContent");
        BonusContentManager manager = bonus.AddComponent<BonusContentManager>();

        // A single 0.02 s tick is enough for the bonus object to move under Menu_Start and switch
        // off both itself and its manager.
        Engine.Tick(0.02f);

        Assert.Same(startScreen.transform, bonus.transform.parent);
        Assert.False(bonus.activeSelf);
        Assert.False(manager.enabled);
        // Only the start screen's OpenBonusContent brings the hidden object back.
        startScreen.GetComponent<StartScreenManager>().OpenBonusContent();
        Assert.True(bonus.activeSelf);
    }

    [Fact]
    public void PagesFadeForwardAndBackWithTheirNumberAndTheButtonsOfTheEndsDisabled()
    {
        DynamicContentManager pages = BonusScreen<DynamicContentManager>("ConceptArt", out GameObject root);
        GameObject content = Make("Content", root);
        // The reversed array puts the panels in the order the pages are expected to show: Page1,
        // Page2, Page10. Ordinal string order would put Page10 second, and the later 3/3 check
        // expects it last.
        UIPanel[] panels = new[] { "Page10", "Page2", "Page1" }.Select(n => Make(n, content).AddComponent<UIPanel>()).Reverse().ToArray();
        UIButton back = Make("Back", root).AddComponent<UIButton>();
        UIButton forward = Make("Forward", root).AddComponent<UIButton>();
        UILabel header = Make("Header", root).AddComponent<UILabel>();
        UILabel number = Make("PageNumber", root).AddComponent<UILabel>();
        // English shows this localisation key as Concept Art.
        Set(pages, "m_headerLocaIdent", "Menu_ConceptArt");
        Set(pages, "m_headerLabel", header);
        Set(pages, "m_contentFolder", content.transform);
        Set(pages, "m_moveButtons", new List<GameObject> { back.gameObject, forward.gameObject });
        Set(pages, "m_pageNumberLabel", number);
        root.SetActive(true);
        // Run(1.1f) is the wait used after each step, so the Enter clip and any page fade are
        // finished before the assertions.
        Run(1.1f);

        Assert.Equal("Concept Art", header.text);
        Assert.Equal("1/3", number.text);
        Assert.Equal(new[] { true, false, false }, panels.Select(p => p.gameObject.activeSelf));
        Assert.Equal(1f, panels[0].alpha);
        // On the first page back is disabled and forward enabled. On the last page it is the other
        // way round.
        Assert.False(back.isEnabled);
        Assert.True(forward.isEnabled);

        pages.OnForward();
        Run(0.5f);
        // Halfway through the cross-fade the old page is partly transparent, and the two alphas
        // add up to 1 within three decimals. So one page fades out exactly as the next fades in.
        Assert.InRange(panels[0].alpha, 0.3f, 0.7f);
        Assert.Equal(1f, panels[0].alpha + panels[1].alpha, 3);
        // The first fade finishes before the second OnForward. After that step the count reads 3/3
        // and only Page10 is active.
        Run(0.6f);
        pages.OnForward();
        Run(1.1f);
        Assert.Equal("3/3", number.text);
        Assert.Equal(new[] { false, false, true }, panels.Select(p => p.gameObject.activeSelf));
        Assert.True(back.isEnabled);
        Assert.False(forward.isEnabled);

        // Stepping back from the last page re-enables forward. On the middle page both buttons are
        // enabled.
        pages.OnReverse();
        Run(1.1f);
        Assert.Equal("2/3", number.text);
        Assert.True(back.isEnabled && forward.isEnabled);

        pages.Close();
        Run(0.6f);
        Assert.False(root.activeSelf);
    }

    [Fact]
    public void TheIndexListsTheContentOpensAnEntryAndGoesBackToTheIndex()
    {
        GameObject prefab = Make("IndexListElement");
        IndexListElement element = prefab.AddComponent<IndexListElement>();
        Set(element, "m_elementLabel", Make("Label", prefab).AddComponent<UILabel>());
        prefab.AddComponent<UIButton>().onClick.Add(new EventDelegate(element, "OpenElement"));

        IndexerManager indexer = BonusScreen<IndexerManager>("Letters", out GameObject root);
        GameObject index = Make("Index", root);
        index.AddComponent<UIGrid>();
        GameObject content = Make("Content", root);
        // Entry2 is made before Entry1, yet the index lists Entry1 first. An entry with an
        // IndexerElement shows the localised text of its key (Main Theme here), while the plain
        // entry shows its object name.
        GameObject theme = Make("Entry2", content);
        Set(theme.AddComponent<IndexerElement>(), "m_locaIdent", "Music_MainTheme");
        GameObject plain = Make("Entry1", content);
        GameObject header = Make("Header", root);
        GameObject indexButton = Make("IndexButton", root);
        Set(indexer, "m_headerLocaIdent", "Menu_BonusContent");
        Set(indexer, "m_headerLabel", header.AddComponent<UILabel>());
        Set(indexer, "m_indexFolder", index.transform);
        Set(indexer, "m_contentFolder", content.transform);
        Set(indexer, "m_indexListElementPrefab", prefab);
        Set(indexer, "m_indexButton", indexButton);
        Set(indexer, "m_header", header);
        root.SetActive(true);

        // Menu_BonusContent appears in English as Bonus content.
        Assert.Equal("Bonus content", header.GetComponent<UILabel>().text);
        Assert.Equal(new[] { "Entry1", "Main Theme" }, index.GetComponentsInChildren<UILabel>().Select(l => l.text));
        // The grid is flagged to reposition once the list elements are added.
        Assert.True(index.GetComponent<UIGrid>().repositionNow);
        Assert.False(plain.activeSelf || theme.activeSelf || indexButton.activeSelf);

        // Child 1 of the index is the Main Theme element. Its click runs OpenElement through the
        // EventDelegate wired on the prefab, which opens Entry2 and hides the index and header.
        EventDelegate.Execute(index.transform.GetChild(1).GetComponent<UIButton>().onClick);
        Assert.True(theme.activeSelf && indexButton.activeSelf);
        Assert.False(plain.activeSelf || index.activeSelf || header.activeSelf);

        // GoToIndex undoes every change the opened entry made.
        indexer.GoToIndex();
        Assert.False(theme.activeSelf || indexButton.activeSelf);
        Assert.True(index.activeSelf && header.activeSelf);
    }

    [Fact]
    public void APictureFadesToFullScaleAndExportsAsPngOverAnEarlierExport()
    {
        // The old HOME is kept for the finally block. The new HOME is the temporary directory that
        // holds the Pictures folder.
        string home = Environment.GetEnvironmentVariable("HOME"), pictures = Path.Combine(Directory.CreateTempSubdirectory("home").FullName, "Pictures");
        Environment.SetEnvironmentVariable("HOME", Path.GetDirectoryName(pictures));
        try
        {
            GameObject root = Make("Artwork");
            root.SetActive(false);
            PicturePreviewManager preview = root.AddComponent<PicturePreviewManager>();
            UISprite fullScale = Make("FullScale", root).AddComponent<UISprite>();
            fullScale.mainTexture = new Texture2D(1024, 1024);
            UILabel path = Make("Path", root).AddComponent<UILabel>();
            Set(preview, "m_fullScaleSprite", fullScale);
            Set(preview, "m_pathLabel", path);
            Set(preview, "m_exportButton", Make("Export", root));
            Set(preview, "m_OutputFileName", "MON - Artwork 1");
            root.SetActive(true);
            // The path label shows the folder the export writes to, which follows HOME.
            Assert.Equal("Export path: " + pictures, path.text);
            Assert.False(fullScale.gameObject.activeSelf);

            preview.OpenFullScale();
            // OpenFullScale leaves the sprite mid-fade at 0.25 s and fully opaque by 0.55 s.
            // CloseFullScale hides it again within 0.6 s.
            Run(0.25f);
            Assert.True(fullScale.gameObject.activeSelf);
            Assert.InRange(fullScale.alpha, 0.3f, 0.7f);
            Run(0.3f);
            Assert.Equal(1f, fullScale.alpha);
            preview.CloseFullScale();
            Run(0.6f);
            Assert.False(fullScale.gameObject.activeSelf);

            string file = Path.Combine(pictures, "MON - Artwork 1.png");
            // A file of the same name already exists and the export replaces it. The song export
            // below keeps an earlier file instead.
            File.WriteAllText(file, "an earlier export");
            preview.ExportPicture();
            byte[] png = File.ReadAllBytes(file);
            // Compares the PNG signature, then the width and height fields of the IHDR header,
            // which start at byte 16.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
            Assert.Equal(new byte[] { 0, 0, 4, 0, 0, 0, 3, 0 }, png.Skip(16).Take(8));
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }

    [Fact]
    public void ASongShowsItsTitlePlaysStopsAndExportsButKeepsAnEarlierExport()
    {
        string home = Environment.GetEnvironmentVariable("HOME"), music = Path.Combine(Directory.CreateTempSubdirectory("home").FullName, "Music");
        Environment.SetEnvironmentVariable("HOME", Path.GetDirectoryName(music));
        try
        {
            // Both songs start active through Song. One extra tick lets the title label fill in
            // from the audio id.
            SongPlayerManager suspense = Song(AudioID.Music_SuspenseTheme, out UILabel title);
            SongPlayerManager main = Song(AudioID.Music_MainTheme, out UILabel _);
            Engine.Tick(0.02f);
            Assert.Equal("Suspense Theme", title.text);

            suspense.PlayAudio();
            Run(0.5f);
            // The source is looked up by clip name only after 0.5 s of playback.
            AudioSource theme = SoundTests.SourceOf("Music_SuspenseTheme");
            Assert.True(theme.isPlaying);
            suspense.StopAudio();
            // Stopping is checked only after 2.1 s, so a stop that takes effect over time still
            // passes.
            Run(2.1f);
            Assert.False(theme.isPlaying);

            string folder = Path.Combine(music, "Mystery Of Neuschwanstein");
            suspense.ExportAudio();
            // The export copies the streaming asset byte for byte into a game-named folder under
            // HOME/Music, with an .mp3 file name.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Music_SuspenseTheme")), File.ReadAllBytes(Path.Combine(folder, "MON - Theme - Suspense.mp3")));
            // Here the earlier file must survive the second song's export unchanged.
            File.WriteAllText(Path.Combine(folder, "MON - Theme - Main.mp3"), "an earlier export");
            main.ExportAudio();
            Assert.Equal("an earlier export", File.ReadAllText(Path.Combine(folder, "MON - Theme - Main.mp3")));
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }

    /// <summary>
    /// Builds one song screen while inactive, sets the audio id and title label by field name, then
    /// activates it, so its start-up code sees both fields.
    /// </summary>
    private SongPlayerManager Song(AudioID audioFile, out UILabel title)
    {
        GameObject root = Make(audioFile.ToString());
        root.SetActive(false);
        SongPlayerManager song = root.AddComponent<SongPlayerManager>();
        title = Make("Title", root).AddComponent<UILabel>();
        Set(song, "m_audioFile", audioFile);
        Set(song, "m_titleLable", title);
        root.SetActive(true);
        return song;
    }

    [Fact]
    public void TheCreditsScrollPauseWhilePressedAndStopAtTheEnd()
    {
        GameObject panel = Make("Panel");
        GameObject credits = Make("Credits", panel);
        credits.AddComponent<BoxCollider>().size = new Vector3(1280, 375 + 60, 1);
        credits.AddComponent<CreditsAutoScroll>();
        // Scrolling moves the parent Panel's local y, and it has started on its own within half a
        // second.
        Run(0.5f);
        float y = panel.transform.localPosition.y;
        Assert.True(y > 5f);

        credits.SendMessage("OnPress", true);
        panel.GetComponent<SpringPanel>().enabled = false; // as NGUI's scroll view does on a press
        Run(2f);
        Assert.Equal(y, panel.transform.localPosition.y);
        credits.SendMessage("OnPress", false);
        // After release the scroll holds still for at least 0.9 s and has resumed by 1.4 s.
        Run(0.9f);
        Assert.Equal(y, panel.transform.localPosition.y);
        Run(0.5f);
        Assert.True(panel.transform.localPosition.y > y);

        // Three more seconds take the scroll past 60 units. It then holds its position for a
        // further second, so it stops at the end.
        Run(3f);
        y = panel.transform.localPosition.y;
        Assert.True(y > 60f);
        Run(1f);
        Assert.Equal(y, panel.transform.localPosition.y);
    }
}
