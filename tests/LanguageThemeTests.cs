/*
 * Checks localization, colour themes and camera backgrounds against the simulated engine. The
 * language test starts the game under a Traditional Chinese UI culture, builds a language menu
 * from a template child and follows one Localize image through switches, a disabled phase, an
 * unlisted language and an unlisted term. It also checks the localized notification and share
 * messages. The theme test follows ColorController across a rebuilt play scene, and the background
 * test sizes quads and meshes to an orthographic camera and tweens a colour.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageThemeTests
{
    /// <summary>
    /// The object stays inactive so the components' fields can be set before they start.
    /// </summary>
    static GameObject Off(string name, params System.Type[] types)
    {
        var g = new GameObject(name, typeof(RectTransform), typeof(CanvasRenderer));
        g.SetActive(false);
        foreach (var t in types) g.AddComponent(t);
        return g;
    }

    [Fact]
    public void LanguageMenuSwitchesImagesAndMessages()
    {
        var culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
        // The culture is read during start and is restored in finally even when start throws.
        try { GameHost.Start(); } finally { CultureInfo.CurrentUICulture = culture; }
        Assert.Equal(SystemLanguage.Chinese, Localizer.Language);

        var menu = Off("LanguageMenu");
        // _tmp is the template the menu copies for each language button. The menu deactivates it
        // afterwards.
        var tmp = Off("_tmp", typeof(Text), typeof(Button));
        tmp.SetActive(true);
        tmp.transform.SetParent(menu.transform, false);
        var rt = tmp.GetComponent<RectTransform>();
        // The template's y of 100 places the first button. With its height of 40, the buttons step
        // down 40 each: 100, 60, 20, -20, -60.
        rt.sizeDelta = new Vector2(200, 40); rt.anchoredPosition = new Vector2(0, 100);
        var chooser = menu.AddComponent<LaguageMenu>();
        var title = Off("Title", typeof(Image), typeof(Localize));
        var loc = title.GetComponent<Localize>();
        loc.source = LocalizeSource.Instance; loc.termName = "Title";
        var seen = new List<string>();
        // Records language, term and whether the callback's object is the title Image.
        loc.onLocalizedCallback.AddListener((l, n, o) => seen.Add(l + " " + n + " " + (o == title.GetComponent<Image>())));
        menu.SetActive(true); title.SetActive(true);
        Host.Step();

        // The template is excluded by name, leaving only the generated buttons.
        var buttons = menu.transform.Cast<Transform>().Where(t => t.name != "_tmp").ToList();
        Assert.Equal(new[] { "English", "French", "Japanese", "Portuguese", "Chinese" }, buttons.Select(b => b.name));
        Assert.Equal(new[] { 100f, 60, 20, -20, -60 }, buttons.Select(b => ((RectTransform)b).anchoredPosition.y));
        Assert.Equal("French", buttons[1].GetComponent<Text>().text);
        Assert.False(tmp.activeSelf);
        Image image = title.GetComponent<Image>();
        Assert.Equal("title_zh", image.sprite.name);

        buttons[1].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(SystemLanguage.French, Localizer.Language);
        Assert.Equal("title_fr", image.sprite.name);
        Assert.Equal("French Title True", seen.Last());
        // Pausing the app schedules a notification through Android, and its text is French.
        Host.SendApplicationPause(true);
        Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("schedule") && c.Contains("Ton cadeau gratuit"));
        Assert.Equal("J'ai fait 12 points dans #RingHop ! Tu peux faire mieux ? https://play.google.com/store/apps/details?id=" + GameConfig.APP_ID,
            ShareMessage.Instance.GetShareMessage(12));

        // A disabled Localize is skipped and catches up when enabled again.
        loc.enabled = false;
        // ChineseSimplified maps to the same Chinese language.
        chooser.OnSelectLanguage(SystemLanguage.ChineseSimplified);
        Assert.Equal(SystemLanguage.Chinese, Localizer.Language);
        // While its Localize is disabled, the image keeps the French sprite. Re-enabling it
        // applies the current language at once.
        Assert.Equal("title_fr", image.sprite.name);
        loc.enabled = true;
        Assert.Equal("title_zh", image.sprite.name);

        // A language nobody lists falls back to the default language.
        chooser.OnSelectLanguage(SystemLanguage.German);
        Assert.Equal("title_en", image.sprite.name);
        Assert.Equal("English Title True", seen.Last());
        // A term nobody lists leaves the image as it is.
        loc.enabled = false; loc.termName = "NoSuchTerm"; loc.enabled = true;
        // The callback still fires for an unknown term, even though the sprite stays unchanged.
        Assert.Equal("title_en", image.sprite.name);
        Assert.Equal("English NoSuchTerm True", seen.Last());
        // After the fallback, messages and share text are English.
        Assert.Equal("Your free gift is ready! Come and open it.", LocalizeMessage.Instance.GetLocalized("NOTIFICATION").text);
        Assert.StartsWith("I scored 7 in #RingHop!", ShareMessage.Instance.GetShareMessage(7));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachPlaySceneTakesTheNextThemeAndFadesIn()
    {
        GameHost.Start();
        ColorController colors = ColorController.Instance;
        Material cubes = colors.mainMat;
        // The first count (3) runs past the three themes and wraps to the first.
        Assert.Equal(0, colors.index);
        Assert.Equal(1, Settings.GetTimePlay());
        ColorData theme = colors.listColor[0];
        // The theme's colours reach the camera background, the cube top and fog colours, the frog
        // material and each gem's own material.
        Assert.Equal(theme.Bg, Camera.main.backgroundColor);
        Assert.Equal(theme.UpTop, cubes.GetColor("_TopColor"));
        Assert.Equal(theme.Bg, cubes.GetColor("_FogColor"));
        Assert.Equal(theme.FrogBottom, colors.frogMat.GetColor("_BottomColor"));
        var gems = PreloadScene.Instance.gemCtr;
        GemUnit gem = gems.GetComponentInChildren<GemUnit>();
        Assert.Equal(theme.Bg, gem.GetComponent<MeshRenderer>().material.GetColor("_FogColor"));
        // _FogLerp rises from near 0 to exactly 1 within 0.35 s, on the cube and fog-eye materials
        // alike.
        Assert.InRange(cubes.GetFloat("_FogLerp"), 0f, 0.1f);
        Host.Run(0.15f);
        Assert.InRange(cubes.GetFloat("_FogLerp"), 0.3f, 0.8f);
        Host.Run(0.2f);
        Assert.Equal(1f, cubes.GetFloat("_FogLerp"));
        Assert.Equal(1f, colors.fogEyeMat.GetFloat("_FogLerp"));

        var player = MainGameObject.Main.playerCtr.GetComponent<MeshRenderer>();
        var tex = new Texture2D(8, 8);
        colors.SetPlayerTexture("CHARACTER_2", tex);
        // CHARACTER_2 swaps in the shared texture material with the given texture. CHARACTER_0
        // swaps back to the plain player material.
        Assert.Same(colors.playerTextureMat, player.sharedMaterial);
        Assert.Same(tex, player.sharedMaterial.GetTexture("_MainTex"));
        colors.SetPlayerTexture("CHARACTER_0", tex);
        Assert.Same(colors.playerMat, player.sharedMaterial);

        // A gem left standing from the last round goes back to the pool when the next one is built.
        gem = gems.GetGem(PreloadScene.Instance.roadCtr.GetComponentInChildren<CubeUnit>(), Vector3.up);
        // Opening the play scene again builds a new ColorController, which takes the next theme,
        // index 1.
        PreloadScene.Instance.evenCtr.OpenPlayScene();
        Host.Step();
        Assert.NotSame(colors, ColorController.Instance);
        theme = ColorController.Instance.listColor[1];
        Assert.Equal(1, ColorController.Instance.index);
        Assert.Equal(theme.Bg, Camera.main.backgroundColor);
        Assert.Equal(theme.Bg, cubes.GetColor("_FogColor"));
        Assert.True(gem.IsOff());
        // The leftover gem is parked at y -100, and its material already has the new fog colour.
        Assert.Equal(-100f, gem.transform.position.y);
        Assert.Equal(theme.Bg, gem.GetComponent<MeshRenderer>().material.GetColor("_FogColor"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BackgroundsFillTheCameraView()
    {
        GameHost.Empty();
        var cam = new GameObject("Cam", typeof(Camera));
        cam.tag = "MainCamera";
        var camera = cam.GetComponent<Camera>();
        camera.orthographic = true; camera.orthographicSize = 5;
        var mat = new Material(Shader.Find("Custom/Bg"));
        var back = cam.AddComponent<ColorBackground>();
        back.mat = mat;
        var shop = new GameObject("ShopCam", typeof(Camera), typeof(AlphaColorBackground));
        shop.GetComponent<Camera>().orthographic = true;
        shop.GetComponent<AlphaColorBackground>().mat = mat;
        var quad = new GameObject("Quad", typeof(BgScale));
        Host.Step();

        // An orthographic size of 5 gives a view 10 high and 2 * 5 * aspect wide.
        float w = 5 * camera.aspect;
        Assert.Equal(new Vector3(w * 2, 10, 1), quad.transform.localScale);
        Mesh mesh = cam.transform.GetChild(0).GetComponent<MeshFilter>().mesh;
        // Four corner vertices cover the view, forming two triangles.
        Assert.Equal(new[] { new Vector2(-w, -5), new Vector2(-w, 5), new Vector2(w, -5), new Vector2(w, 5) }, mesh.vertices.Select(v => (Vector2)v));
        Assert.Equal(new[] { 0, 1, 2, 1, 3, 2 }, mesh.triangles);
        Assert.Equal(Color.yellow, mat.GetColor("_Color"));
        back.ChangeColor(Color.red);
        Host.Run(1);
        // Yellow to red changes only green, from 1 to 0. It sits near 0.46 after 1 s and is
        // exactly red after 2.1 s.
        Assert.InRange(mat.GetColor("_Color").g, 0.44f, 0.48f);
        Host.Run(1.1f);
        Assert.Equal(Color.red, mat.GetColor("_Color"));

        shop.GetComponent<AlphaColorBackground>().Reset();
        // The private bg field is read by reflection to reach the quad that Reset builds.
        var bg = (GameObject)typeof(AlphaColorBackground).GetField("bg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop.GetComponent<AlphaColorBackground>());
        Assert.Equal(4, bg.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.Same(mat, bg.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Empty(Host.Errors);
    }
}
