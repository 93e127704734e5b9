/*
 * Checks the splash and menu scenes and the progress they read: logo fade timing, the long and
 * short intro, button states, the navigation managers and scene loader, and the play screen with
 * and without a save. It also covers the gallery's pages and the save, load and clear of progress.
 * Steps run through the Play helpers. Times are seconds of the scripted run, often chosen to land
 * mid-fade or just after a screen becomes usable.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void SplashFadesTheLogoInAndOutThenLoadsTheMenu()
    {
        Engine.loadScene(0);
        SpriteRenderer logo = get<SpriteRenderer>("logo");
        // At 0.25 s the logo is about half faded in and fully in by 0.75 s; at 3.75 s it is fading
        // out with no menu yet, and by 4.25 s the menu is loaded.
        run("wait 0.25");
        Assert.InRange(logo.color.a, 0.3f, 0.7f);
        run("wait 0.5");
        Assert.Equal(1, logo.color.a);
        run("wait 3");
        Assert.InRange(logo.color.a, 0.2f, 0.8f);
        Assert.True(find("Menu") == null);
        run("wait 0.5");
        Assert.True(find("Menu") != null);
    }

    [Fact]
    public void FirstVisitKeepsTheLongIntroAndLaterOnesTheShortOne()
    {
        Engine.loadScene("menu");
        run("wait 1");
        Assert.True(find("longIntro") != null && find("shortIntro") == null);
        Assert.Equal(BackgroundMusic.instance.menuBG, BackgroundMusic.instance.current);
        MelreNiaButton credits = get<MelreNiaButton>("BtnCredits");
        // A click after only 1 s opens nothing; once the intro has run 4.5 s, the credits button
        // is visible and usable.
        run("click BtnCredits");
        Assert.True(find("credits") == null);
        run("wait 3.5");
        Assert.True(credits.visible && credits.GetComponent<BoxCollider>().enabled && find("label") != null);
        run("click BtnCredits");
        Assert.True(find("credits") != null);

        // The second load of the menu in the same test gets the short intro with no start delay.
        Engine.loadScene("menu");
        run("wait 1.5");
        Assert.Equal(0, get<MelreNiaScreen>("start").startDelay);
        Assert.True(find("longIntro") == null && find("shortIntro") != null);
        Assert.True(get<BoxCollider>("BtnPlay").enabled);
    }

    [Fact]
    public void DisabledButtonsAreHalfAlphaAndHiddenOnesNeverFire()
    {
        Engine.loadScene("menu");
        // Marking the gallery button disabled halves its alpha, turns off its collider, and the
        // click opens no gallery.
        get<MelreNiaButton>("BtnGallery").disabled = true;
        run("wait 3.5", "click BtnGallery");
        Assert.Equal(0.5f, get<SpriteRenderer>("BtnGallery").color.a);
        Assert.False(get<BoxCollider>("BtnGallery").enabled);
        Assert.True(find("gallery") == null);
        get<MelreNiaButton>("BtnCredits").setVisible(false);
        // SendMessage calls the click handler directly, so only the hidden state, not a collider,
        // can keep the credits closed.
        find("BtnCredits").SendMessage("OnMouseUpAsButton");
        Assert.True(find("credits") == null);
    }

    [Fact]
    public void NavigationShowsTheNamedScreenAndKeepsTheCurrentOneOnUnknownNames()
    {
        Engine.loadScene("menu");
        run("wait 0.1");
        MelreNiaNavigationManager navigation = get<MelreNiaNavigationManager>("Menu");
        navigation.goTo("play");
        Assert.True(find("play") != null && find("start") == null);
        navigation.goTo("nowhere");
        Assert.Equal("play", navigation.current.name);
        navigation.close();
        Assert.True(find("play") == null && navigation.current == null);

        GameObject first = new GameObject("first"), second = new GameObject("second");
        // A plain NavigationManager built in code with two screens follows the same rules.
        NavigationManager plain = new GameObject("navigation", typeof(NavigationManager)).GetComponent<NavigationManager>();
        plain.screensList = new[] { first, second };
        plain.current = first;
        run("wait 0.1");
        plain.goTo("second");
        Assert.True(!first.activeSelf && second.activeSelf);
        plain.goTo("third");
        Assert.Equal(second, plain.current);

        // Setting scene on a new SceneLoader loads nothing until a run step; a zero-length wait
        // then shows the game scene in place of the menu.
        new GameObject("loader", typeof(SceneLoader)).GetComponent<SceneLoader>().scene = "game";
        Assert.True(find("GameManager") == null);
        run("wait 0");
        Assert.True(find("GameManager") != null && find("Menu") == null);
        navigation.gotoScene("menu");
        run("wait 0");
        Assert.True(find("Menu") != null);
        navigation.exitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PlayStartsTheGameWithoutASaveAndOffersContinueWithOne()
    {
        Engine.loadScene("menu");
        // With no save, BtnPlay starts the game at once.
        run("wait 3.5", "click BtnPlay");
        Assert.True(find("GameManager") != null);
        // Once progress is saved, the play screen opens instead, and Continue starts with the
        // saved memory.
        saveProgress(0, 1);
        run("wait 3.5", "click BtnPlay");
        Assert.True(find("play") != null && find("start") == null);
        run("wait 1.5", "click BtnContinue");
        Assert.True(find("GameManager") != null);
        Assert.Equal(1, obtained(levels.current.memories));

        Engine.loadScene("menu");
        // New Game starts with no memories and leaves no progress for loadProgress to find.
        run("wait 3.5", "click BtnPlay", "wait 1.5", "click BtnNewGame");
        Assert.True(find("GameManager") != null);
        Assert.Equal(0, obtained(levels.current.memories));
        Assert.False(levels.loadProgress());
    }

    [Fact]
    public void CompletedGameLosesContinueAndF12ClearsProgress()
    {
        // A save with these arguments marks the game completed and makes the fifth level current.
        saveProgress(4, 6);
        Engine.loadScene("menu");
        Assert.True(levels.gameCompleted);
        Assert.Same(levels.levels[4], levels.current);
        run("wait 3.5", "click BtnPlay", "wait 0.1");
        Assert.True(find("play") != null && find("BtnContinue") == null && find("BtnNewGame") != null);
        run("key F12");
        Assert.False(levels.loadProgress());
        Assert.False(levels.gameCompleted);
    }

    [Fact]
    public void GalleryAndCreditsShowWithTheClickBlocker()
    {
        Engine.loadScene("menu");
        run("wait 3.5", "click BtnGallery");
        Assert.True(find("gallery") != null && find("blockclick") != null);
        run("click BtnCloseGallery");
        Assert.True(find("gallery") == null && find("blockclick") == null);
        run("click BtnCredits");
        Assert.True(find("credits") != null && find("blockclick") != null);
        run("click BtnCloseCredits");
        Assert.True(find("credits") == null && find("blockclick") == null);
    }

    [Fact]
    public void GalleryShowsUnknownForMissingMemoriesAndStopsAtAnUnfinishedEnding()
    {
        saveProgress(0, 1);
        Engine.loadScene("menu");
        // With one memory saved, the gallery opens on level 1's beginning with Prev unavailable.
        run("wait 3.5", "click BtnGallery", "wait 1.2");
        Image unknown = get<Image>("unknown");
        Assert.False(get<Button>("BtnPrev").interactable);
        Assert.Equal("level 1: the beginning", get<Text>("text").text);
        // Two pages on, a memory is shown and the unknown image is transparent; the next page has
        // no memory, so unknown is opaque.
        run("click BtnNext", "click BtnNext", "wait 1.2");
        Assert.True(find("piece1") != null || find("piece2") != null);
        Assert.Equal(0, unknown.color.a);
        run("click BtnNext", "wait 1.2");
        Assert.Equal(1, unknown.color.a);
        // Next stops at the unfinished ending four pages in, so the second of these clicks does
        // nothing, and four Prev steps return to the first page.
        run("click BtnNext", "wait 1.2", "click BtnNext", "wait 1.2");
        Assert.False(get<Button>("BtnNext").interactable);
        Assert.Equal(1, unknown.color.a);
        run("click BtnPrev", "wait 1.2", "click BtnPrev", "wait 1.2", "click BtnPrev", "wait 1.2", "click BtnPrev", "wait 1.2");
        Assert.False(get<Button>("BtnPrev").interactable);
    }

    [Fact]
    public void GalleryWrapsFromAFinishedLevelIntoTheNextAndBack()
    {
        saveProgress(1, 0);
        Engine.loadScene("menu");
        run("wait 3.5", "click BtnGallery", "wait 1.2");
        // Four Next steps reach level 1's ending; because that level is finished, a fifth moves
        // into level 2, where Prev is available.
        for (int i = 0; i < 4; i++)
            run("click BtnNext", "wait 1.2");
        Assert.Equal("level 1: the ending", get<Text>("text").text);
        run("click BtnNext", "wait 1.2");
        Assert.Equal("level 2: the beginning", get<Text>("text").text);
        Assert.True(get<Button>("BtnPrev").interactable);
        run("click BtnPrev", "wait 1.2");
        Assert.Equal("level 1: the ending", get<Text>("text").text);
    }

    [Fact]
    public async System.Threading.Tasks.Task DecorationsFadeBrightsShowSomeStarsAndRerollTheIdle()
    {
        Engine.loadScene("menu");
        run("wait 1");
        int stars = 0;
        foreach (Transform star in find("stars").transform)
            stars += star.gameObject.activeSelf ? 1 : 0;
        Assert.InRange(stars, 0, 3);
        float brightest = 0;
        // The dendrite's own renderer is skipped, so only its brights count toward the highest
        // alpha.
        foreach (SpriteRenderer bright in find("dendrite").GetComponentsInChildren<SpriteRenderer>())
            if (bright.name != "dendrite")
                brightest = System.Math.Max(brightest, bright.color.a);
        Assert.True(brightest > 0.9f);
        Animator character = get<Animator>("character");
        // idleRandom must be rerolled within a second, on the menu character and on the player
        // sprite alike.
        float idle = character.GetFloat("idleRandom");
        run("wait 1");
        Assert.NotEqual(idle, character.GetFloat("idleRandom"));

        Engine.loadScene("game");
        run("wait 0.1");
        Animator player = get<Animator>("sprite");
        idle = player.GetFloat("idleRandom");
        run("wait 1");
        Assert.NotEqual(idle, player.GetFloat("idleRandom"));

        Engine.loadScene("menu");
        // With 20 brights, 2 s of run must finish within 10 real seconds; WaitAsync fails the test
        // with a timeout rather than let it hang.
        get<DendriteBrights>("dendrite").count = 20;
        await System.Threading.Tasks.Task.Run(() => run("wait 2")).WaitAsync(System.TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void ProgressIsSavedLoadedInANewRunAndCleared()
    {
        saveProgress(0, 3, 0, 2);
        Engine.reset();
        Engine.loadScene("menu");
        Assert.Equal(3, obtained(levels.levels[0].memories));
        // The save names entries 0 and 2, and those come back as the only true flags, with three
        // memories obtained.
        Assert.Equal(new[] { true, false, true, false, false, false }, levels.levels[0].memories.waps);
        // clearProgress empties both the count and the flags, and leaves nothing for loadProgress
        // to find.
        levels.clearProgress();
        Assert.Equal(0, obtained(levels.levels[0].memories));
        Assert.False(levels.levels[0].memories.waps[0]);
        Assert.False(levels.loadProgress());
    }
}
