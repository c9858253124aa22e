/*
 * Drives the game's timed actions, tweens, UI and object animation helpers, game-over menu motion,
 * pooled landing boxes, camera follow, followers, mesh builders and small behaviours frame by
 * frame through Host, then checks results against the numbers their timings imply. Each test
 * begins with GameHost.Start or GameHost.Empty, which puts statics back and gives a fresh data
 * folder, so no test sees another's state. Coroutines run on a throwaway Rig component. The small
 * helpers build transforms, materials and inactive components, and read the water material's wave
 * vectors to spot new ripples, which Watch then matches against where pooled children landed.
 */
using System.Collections.Generic;
using System.Linq;
using Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EffectsTests
{
    /// <summary>
    /// An empty behaviour whose only job is to host the coroutines the tests start.
    /// </summary>
    public class Rig : MonoBehaviour { }
    static Dictionary<string, GameObject> N => Scenes.Named;
    static Transform T() => new GameObject().transform;
    /// <summary>
    /// Inclusive on both ends, so a value exactly tol away from want still passes.
    /// </summary>
    static void Near(float want, float got, float tol = 0.01f) => Assert.InRange(got, want - tol, want + tol);
    static void Near(Vector3 want, Vector3 got, float tol = 0.01f) => Assert.True(Vector3.Distance(want, got) <= tol);
    /// <summary>
    /// Both the color alpha and the _Alpha float are set to a, so a test can read whichever
    /// property an effect drives.
    /// </summary>
    static Material Mat(float a = 1) { var m = new Material(Shader.Find("T")) { color = new Color(1, 1, 1, a) }; m.SetFloat("_Alpha", a); return m; }
    /// <summary>
    /// The object is deactivated before AddComponent, so Awake and OnEnable wait until the test has
    /// set fields and activates it.
    /// </summary>
    static T Off<T>(string name, Transform parent = null) where T : Component { var g = new GameObject(name); g.SetActive(false); g.transform.SetParent(parent, false); return g.AddComponent<T>(); }
    static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);
    /// <summary>
    /// Reads _Wave0 to _Wave3 from the WaveControl water material, in index order.
    /// </summary>
    static Vector4[] Waves() => Enumerable.Range(0, 4).Select(i => N["WaveControl"].GetComponent<WaveControl>().waterMat.GetVector("_Wave" + i)).ToArray();
    /// <summary>
    /// Keeps waves whose w exceeds power and whose z is under 0.06, and reports x and y as a
    /// position on the XZ plane, to match Flat positions.
    /// </summary>
    static IEnumerable<Vector3> NewRipples(float power) => Waves().Where(w => w.w > power && w.z < 0.06f).Select(w => new Vector3(w.x, 0, w.y));

    [Fact]
    public void CompositeActionsRunTheirPartsInOrder()
    {
        GameHost.Empty();
        var rig = T().gameObject.AddComponent<Rig>();
        var log = new List<string>();
        // Each Function appends its label, so the order of log is the order in which the actions
        // ran.
        Function F(string s) => new Function(() => log.Add(s));
        Transform a = T(), b = T();
        // Starting at alpha 0.5 leaves the repeated FadeOut something to lower, so progress shows
        // at the midpoint check.
        Material fade = Mat(0.5f);
        // b and rb start in the frame their delay ends, with b2 whose sequence has only that delay
        foreach (var e in new[] { Run.Sequence(new DelayTime(0.1f), F("two")), Run.Sequence(F("a"), new DelayTime(0.25f), F("b"), F("c")),
            Run.Repeat(1, new Function(() => { }), new DelayTime(0.25f), F("rb")), Run.Sequence(new BaseFunc.BaseAction[] { new DelayTime(0.25f), F("b2") }),
            Run.Repeat(2, F("r"), new DelayTime(0.05f)), Run.RepeatForever(new DelayTime(0.1f), F("f")), Run.Repeat(2, new FadeOut(fade, 0.12f)),
            Run.Mix(new ScaleTo(a, Vector3.one * 2, 0.2f), new ScaleTo(b, Vector3.zero, 0.4f)) })
            rig.StartCoroutine(e);
        // At 0.05 s only the undelayed actions have run: a opens its sequence and the first r
        // opens its repeat. The second r waits behind its 0.05 s delay.
        Host.Run(0.05f);
        Assert.Equal(new[] { "a", "r" }, log);
        // At 0.2 s the second r, two (after 0.1 s) and the forever loop's first f (also after 0.1
        // s) have run in that start order. a has finished its 0.2 s scale to 2, and b, going from
        // 1 to 0 over 0.4 s, is near 0.5.
        Host.Run(0.15f);
        Near(2, a.localScale.x); Near(0.5f, b.localScale.x, 0.05f);
        Assert.Equal(new[] { "a", "r", "r", "two", "f" }, log);
        // The second of the two 0.12 s fades is still under way, so the alpha is checked only
        // against a range.
        Assert.InRange(fade.color.a, 0.2f, 0.45f);
        Host.Run(1);
        Near(0, b.localScale.x); Near(0, fade.color.a);
        // b, rb and b2 all fire at the 0.25 s mark, and c follows b; f is filtered out because its
        // count depends on frame rounding.
        Assert.Equal(new[] { "a", "r", "r", "two", "b", "rb", "b2", "c" }, log.Where(s => s != "f"));
        // Over 1.2 s with a 0.1 s period the loop fires at most 12 times, and the lower bound of 9
        // allows for frames lost to rounding.
        Assert.InRange(log.Count(s => s == "f"), 9, 12);
    }

    [Fact]
    public void TweensReachTheirEndValues()
    {
        GameHost.Empty();
        var rig = T().gameObject.AddComponent<Rig>();
        Material fin = Mat(), fout = Mat(0.6f), sin = Mat(0), sout = Mat();
        // The child CanvasRenderer lets the test read what FadeUI does to a child's alpha.
        var ui = new GameObject("ui", typeof(RectTransform), typeof(CanvasRenderer)).transform;
        var child = new GameObject("child", typeof(RectTransform), typeof(CanvasRenderer)).GetComponent<CanvasRenderer>();
        child.transform.SetParent(ui);
        Transform move = T(), phys = T(), turn = T(), scale = T(), rmove = T(), rturn = T(), around = T();
        // Directly built actions are wrapped into coroutines by Run.RunAction and joined with the
        // Run.* helpers, so all twelve tweens start on the same frame.
        foreach (var act in new BaseFunc.BaseAction[] { new FadeIn(fin, 0.5f), new FadeOut(fout, 0.3f), new FadeShader(sin, 0.5f, true), new FadeShader(sout, 0.5f, false),
            new FadeUI(ui, 0.5f, false), new MoveTo(move, new Vector3(3, 0, 6), 0.5f), new MoveToPhysic(phys, new Vector3(0, 4, 0), 0.5f),
            new RotateTo(turn, new Vector3(1, 0, 0), Vector3.up, -90, 0.5f), new ScaleTo(scale, new Vector3(2, 3, 4), 0.5f) }.Select(Run.RunAction)
            .Concat(new[] { Run.MoveTo(rmove, new Vector3(0, 0, -5), 0.5f), Run.RotateTo(rturn, Vector3.zero, new Vector3(0, 0, 90), 0.5f), Run.RotateAround(around, Vector3.zero, Vector3.forward, 180, 0.5f) }))
            rig.StartCoroutine(act);
        Host.Run(0.25f);
        // Halfway through the 0.5 s FadeUI, the child's alpha is near 0.5.
        Near(0.5f, child.GetAlpha(), 0.05f);
        // At 0.75 s every tween, none longer than 0.5 s, is done. FadeShader with true ends at
        // _Alpha 1 and with false at 0.
        Host.Run(0.5f);
        Assert.Equal(new[] { 1f, 0, 0, 1, 0 }, new[] { fin.color.a, fout.color.a, child.GetAlpha(), sin.GetFloat("_Alpha"), sout.GetFloat("_Alpha") });
        Near(new Vector3(3, 0, 6), move.position); Near(new Vector3(0, 4, 0), phys.position);
        // The expected values fit turning the origin about the point (1,0,0) by -90 degrees around
        // up: the offset (-1,0,0) becomes (0,0,-1), giving (1,0,-1), and a yaw of -90 reads back
        // as 270.
        Near(new Vector3(1, 0, -1), turn.position); Near(270, turn.eulerAngles.y, 0.1f);
        Near(new Vector3(2, 3, 4), scale.localScale);
        Near(new Vector3(0, 0, -5), rmove.position); Near(90, rturn.localEulerAngles.z, 0.1f); Near(180, around.eulerAngles.z, 0.1f);
    }

    [Fact]
    public void GameUtilHelpersAnimateToTheirTargets()
    {
        GameHost.Empty();
        var rig = T().gameObject.AddComponent<Rig>();
        var panel = new GameObject("panel", typeof(RectTransform), typeof(Image));
        var text = new GameObject("label", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        text.transform.SetParent(panel.transform);
        // The panel starts fully transparent so FadeInUI has a visible change to make.
        GameUtil.SetUIOpacity(panel, 0);
        // With time scale 0, the scale, move and fade helpers must still finish within 0.5 s, so
        // they cannot advance on scaled time.
        Time.timeScale = 0;
        GameUtil.ScaleUI(rig, panel, Vector3.one * 2, 0.3f, GameUtil.QuartEaseInOut);
        GameUtil.MoveXUI(rig, panel, 100, 0.3f);
        GameUtil.FadeInUI(rig, panel, 0.3f);
        GameUtil.CounterUIText(rig, text, 5, 15, 0.5f);
        Host.Run(0.5f);
        Near(Vector3.one * 2, panel.transform.localScale);
        Assert.Equal(new Vector2(100, 0), panel.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(1, text.color.a);
        // The counter has not moved from 5 while time scale was 0, unlike the other UI helpers, so
        // it follows scaled time. It reaches 15 once the scale is back at 1.
        Assert.Equal("5", text.text);
        Time.timeScale = 1;
        Transform go = T(), go2 = T(), shaken = T();
        var mat = Mat();
        GameUtil.MoveGO(rig, go.gameObject, 0.3f, new Vector3(0, 2, 0));
        GameUtil.MoveXGO(rig, go2.gameObject, 0.3f, 3);
        GameUtil.ScaleGO(rig, go2.gameObject, 0.3f, Vector3.one * 3);
        GameUtil.RotateGO(rig, go2.gameObject, Vector3.up, 90, 0.3f);
        GameUtil.FadeGO(rig, mat, "_Alpha", 0.3f, 0.25f, 0.2f);
        GameUtil.ShakeGO(rig, shaken.gameObject, 0.5f, 0.3f, true);
        GameUtil.ShakeUI(rig, panel, 20, 0.2f);
        GameUtil.FadeOutUI(rig, panel, 0.3f);
        Host.Run(0.1f);
        // The shake moves the object off the origin while it runs, and the later check at exactly
        // zero shows it returns there.
        Assert.NotEqual(Vector3.zero, shaken.position);
        Host.Run(0.5f);
        Assert.Equal("15", text.text);
        Assert.Equal(Vector3.zero, shaken.position);
        // go2 is moved, scaled and rotated at once, so its checks get the wider 0.02 tolerance.
        Near(new Vector3(0, 2, 0), go.position); Near(new Vector3(3, 0, 0), go2.position, 0.02f);
        Near(Vector3.one * 3, go2.localScale, 0.02f); Near(90, go2.eulerAngles.y, 0.1f);
        Near(0.25f, mat.GetFloat("_Alpha"));
        // After ShakeUI ends, the anchored position is back exactly where MoveXUI left it.
        Assert.Equal(new Vector2(100, 0), panel.GetComponent<RectTransform>().anchoredPosition);
        // FadeOutUI ends by deactivating the panel as well as zeroing its child text's alpha.
        Assert.False(panel.activeSelf);
        Assert.Equal(0, text.color.a);
        var gray = Shader.Find("Gray");
        var body = new GameObject("body", typeof(SkinnedMeshRenderer)).GetComponent<Renderer>();
        var part = new GameObject("part", typeof(MeshRenderer)).GetComponent<Renderer>();
        part.transform.SetParent(body.transform);
        body.sharedMaterial = Mat(); part.sharedMaterial = Mat();
        GameUtil.SetGrayScale(body.gameObject, gray, 0.5f);
        // SetGrayScale reaches the child MeshRenderer under the skinned body, setting _GrayFactor
        // to 1 and _Alpha to 0.5.
        Assert.Equal(new[] { 1, 0.5f }, new[] { part.sharedMaterial.GetFloat("_GrayFactor"), part.sharedMaterial.GetFloat("_Alpha") });
        GameUtil.UnGrayScale(body.gameObject, 1);
        var m = body.sharedMaterial;
        Assert.Equal(new[] { 0, 1f }, new[] { m.GetFloat("_GrayFactor"), m.GetFloat("_Alpha") });
        // UnGrayScale puts the factor back to 0 and _Alpha to the given 1, but the material keeps
        // the gray shader.
        Assert.Equal(gray, m.shader);
    }

    [Fact]
    public void ClassicMenuEffectsScaleFadeAndMoveTheGameOverScreen()
    {
        GameHost.Start(true);
        var panel = N["GameOverPanel"].transform;
        var restart = N["Restart"].GetComponent<CanvasRenderer>();
        var score = N["InGameScore"].GetComponent<RectTransform>();
        Host.Run(1);
        N["StartGame"].GetComponent<StartGameScript>().ButtonPlayClicked();
        // Before the game-over menu the in-game score sits at y -170. The menu's effects move it
        // to -350.
        Assert.Equal(new Vector2(0, -170), score.anchoredPosition);
        // Waits up to 30 s of frames for the classic game over.
        Assert.True(GameHost.RunUntil(() => N["ClassicGameOver"].activeSelf, 30));
        // The panel and the restart button start hidden, at scale zero and alpha zero.
        Assert.Equal(Vector3.zero, panel.localScale);
        Assert.Equal(0, restart.GetAlpha());
        Host.Run(0.5f);
        // Half a second in, the scale is strictly between its ends, so it grows over time rather
        // than jumping.
        Assert.InRange(panel.localScale.x, 0.01f, 0.99f);
        Host.Run(1);
        Assert.Equal(Vector3.one, panel.localScale);
        Assert.Equal(new[] { 1f, 1 }, new[] { restart.GetAlpha(), N["BestScoreText"].GetComponent<CanvasRenderer>().GetAlpha() });
        Assert.Equal(new Vector2(0, -350), score.anchoredPosition);
        N["ClassicGameOver"].GetComponent<GameOverScript>().ButtonHomeClicked();
        // The home button shrinks the panel back to zero within 0.4 s.
        Host.Run(0.4f);
        Assert.Equal(Vector3.zero, panel.localScale);
        Assert.Empty(Host.Errors);
    }

    // Steps until done: where pooled children landed (then parked at -100) and where ripples began.
    static (List<Vector3> landed, List<Vector3> rippled) Watch(Transform pool, float seconds, System.Func<bool> done)
    {
        List<Vector3> landed = new(), rippled = new();
        // At most seconds * 60 frames run, matching the 60 steps per second assumed by
        // GameHost.RunUntil.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            // Positions are taken before the step, so a child that falls from above -50 to below
            // it in one frame is recorded where it was just before.
            var before = pool.Cast<Transform>().ToDictionary(t => t, t => t.position);
            Host.Step();
            landed.AddRange(before.Where(p => p.Value.y > -50 && p.Key.position.y < -50).Select(p => Flat(p.Value)));
            rippled.AddRange(NewRipples(0));
        }
        // One extra step catches ripples that begin in the frame after the last landing.
        Host.Step();
        rippled.AddRange(NewRipples(0));
        // Every new ripple must lie within 0.3 of some recorded landing.
        Assert.All(rippled, r => Assert.Contains(landed, l => Vector3.Distance(l, r) < 0.3f));
        return (landed, rippled);
    }

    [Fact]
    public void HardLandingsAndGemHitsBurstBoxesThatRippleWhereTheyLand()
    {
        GameHost.Start();
        Host.Run(2);
        var onLand = PreloadScene.Instance.onland;
        var runner = MainGameObject.Main.playerCtr.transform;
        // Lifting the runner 11 units gives the hard landing that takes boxes from the pool.
        runner.position += Vector3.up * 11;
        Assert.True(GameHost.RunUntil(() => onLand.listBox.Count < 10, 2));
        // The landing takes exactly two of the ten boxes.
        Assert.Equal(8, onLand.listBox.Count);
        var a = Watch(onLand.transform, 3, () => onLand.listBox.Count == 10);
        onLand.HitGem(runner.position, Vector3.forward);
        // A gem hit takes five boxes at once.
        Assert.Equal(5, onLand.listBox.Count);
        var b = Watch(onLand.transform, 3, () => onLand.listBox.Count == 10);
        // The landings seen match the boxes taken, two and five, before each refill to ten.
        Assert.Equal(new[] { 2, 5 }, new[] { a.landed.Count, b.landed.Count });
        Assert.NotEmpty(a.rippled.Concat(b.rippled));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCameraFollowsTheRunnerThenSlowsToAStopAndTheFallRipples()
    {
        GameHost.Start();
        var cam = MainGameObject.Main.camCtr;
        var runner = MainGameObject.Main.playerCtr.transform;
        // For 1.5 s the camera's horizontal direction from the origin stays within 0.02 of the
        // runner's.
        for (int i = 0; i < 3; i++) { Host.Run(0.5f); Near(Flat(runner.position).normalized, Flat(cam.transform.position).normalized, 0.02f); }
        Host.Tap(540, 960);
        Vector3 ripple = default, at = default;
        // Only the first ripple stronger than 0.9 is kept, together with the runner's flat
        // position in that frame. The at == zero guard stops later ripples from overwriting it.
        System.Action look = () => { foreach (var r in NewRipples(0.9f).Where(r => at == Vector3.zero)) { ripple = r; at = Flat(runner.position); } };
        Assert.True(GameHost.RunUntil(() => { look(); return MainState.state == MainState.State.GameOver; }, 40));
        var path = new List<Vector3>();
        // Records 90 frames, 1.5 s, of camera positions after game over, still looking for the
        // ripple.
        for (int i = 0; i < 90; i++) { path.Add(cam.transform.position); Host.Step(); look(); }
        var steps = path.Zip(path.Skip(1), Vector3.Distance).ToList();
        // The camera moves more than 0.05 in the first frame, less by frame 45 but not yet zero,
        // and is fully still from step 62 on.
        Assert.True(steps[0] > 0.05f && steps[0] > steps[45] && steps[45] > 0);
        Assert.All(steps.Skip(62), d => Assert.Equal(0, d));
        Assert.True(cam.isGameover && cam.playerSpeed == 0);
        Assert.NotEqual(Vector3.zero, at);
        Near(at, ripple, 0.5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LeavesFallAndRippleWhileDisksAndTheTrailFollowTheRunner()
    {
        GameHost.Start();
        Host.Run(1);
        var play = N["PlayScene"].transform;
        var runner = MainGameObject.Main.playerCtr;
        // Each follower is built inactive under PlayScene, so its tuning is set before it starts.
        var leaves = Off<NationalControl>("Leaves", play);
        leaves.listPrefabs = Host.MakePrefab("Leaf");
        leaves.timeWaitMin = 0.1f; leaves.timeWaitMax = 0.3f; leaves.speedMin = 8; leaves.speedMax = 10;
        leaves.speedRMin = 90; leaves.speedRMax = 360;
        var disks = Off<DiskFollow>("Disks", play);
        disks.diskPrefab = Host.MakePrefab("Disk");
        disks.localScale = Vector3.one * 0.5f; disks.firstCount = 2; disks.waitTime = 0.2f; disks.duratinonOut = 0.3f; disks.distantPlayer = 1;
        var trail = Off<TrailRenderControler>("Trail", play);
        trail.distantPlayer = 0.5f;
        foreach (var c in new Component[] { leaves, disks, trail }) c.gameObject.SetActive(true);
        Assert.True(GameHost.RunUntil(() => disks.listDisk.Count == 1, 1));
        // The one disk child not in listDisk is the disk currently out.
        var disk = disks.transform.Cast<Transform>().Single(t => !disks.listDisk.Contains(t));
        // It sits distantPlayer, here 1, behind the runner along its direction of travel.
        Near(runner.transform.position - runner.translate.normalized, disk.position);
        Host.Step();
        // The trail follows at its own distance of 0.5 behind the runner.
        Near(runner.transform.position - 0.5f * runner.translate.normalized, trail.transform.position);
        Assert.True(GameHost.RunUntil(() => disks.listDisk.Contains(disk), 1));
        // A disk returned to the list has been shrunk to zero scale.
        Assert.Equal(Vector3.zero, disk.localScale);
        // Watches for up to 10 s until any leaf is above 20 units.
        var seen = Watch(leaves.transform, 10, () => leaves.transform.Cast<Transform>().Any(t => t.position.y > 20));
        Assert.True(seen.landed.Count > 30 && seen.rippled.Count > 10);
        // The leaf count stays between 3 and 30, so the leaves do not pile up.
        Assert.InRange(leaves.transform.childCount, 3, 30);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// A unit right triangle in the XY plane shifted x along X, with zero UVs. Its recalculated
    /// normal is (0,0,-1), as the normals check expects.
    /// </summary>
    static Mesh Tri(float x) => new Mesh { vertices = new[] { new Vector3(x, 0, 0), new Vector3(x, 1, 0), new Vector3(x + 1, 0, 0) }, triangles = new[] { 0, 1, 2 }, uv = new Vector2[3] };

    [Fact]
    public void MeshBuildersMakeTheCubesPipeAndMergedMesh()
    {
        GameHost.Start();
        var pre = PreloadScene.Instance;
        var meshes = new[] { pre.cubeMesh01, pre.cubeMesh02, pre.cubeMesh1, pre.cubeMesh2 };
        // 36 indices make 12 triangles and 48 make 16.
        Assert.Equal(new[] { 36, 36, 48, 48 }, meshes.Select(m => m.triangles.Length));
        // The width is 2 * 12 * tan(180 / CubeNumber degrees), the side of a regular
        // CubeNumber-sided polygon around a circle of radius 12.
        foreach (var m in meshes) { Near(2 * Mathf.Tan(180f / Scenes.CubeNumber * Mathf.Deg2Rad) * 12, m.bounds.size.x, 0.02f); Near(1, m.bounds.size.y); Assert.Equal(m.vertices.Length, m.normals.Length); }

        var pipe = Off<Pipe>("Pipe");
        pipe.gameObject.AddComponent<MeshFilter>();
        pipe.quad = Host.MakePrefab("Quad");
        pipe.pipeRadius = 5; pipe.curveSegmentCount = 4; pipe.pipeSegmentCount = 8;
        pipe.gameObject.SetActive(true);
        var mesh = pipe.GetComponent<MeshFilter>().sharedMesh;
        // 4 curve segments by 8 pipe segments give 32 quads. At four vertices each that is 128
        // vertices and normals, and at six indices each it is 192.
        Assert.Equal(new[] { 128, 192, 128 }, new[] { mesh.vertices.Length, mesh.triangles.Length, mesh.normals.Length });
        Assert.Equal(new Vector3(0, -7, 0), pipe.transform.position); Near(5, pipe.transform.eulerAngles.y);
        var rings = pipe.transform.Cast<Transform>().ToList();
        // The tenth ring's height is 54 to three decimals, and every ring has one child per pipe
        // segment, eight in all.
        Assert.Equal(54, rings[9].position.y, 3);
        Assert.All(rings, r => Assert.Equal(8, r.childCount));

        var merged = T();
        for (int i = 0; i < 2; i++)
        {
            var part = new GameObject("Part", typeof(MeshRenderer)).AddComponent<MeshFilter>();
            part.transform.SetParent(merged);
            part.sharedMesh = Tri(i);
        }
        merged.gameObject.AddComponent<MeshMerger>();
        // MeshMerger does its work within one frame.
        Host.Step();
        var skin = merged.GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, skin.sharedMesh.triangles);
        // Each part's three vertices are weighted to that part's own bone, and the bones are the
        // children in order.
        Assert.Equal(new[] { 0, 0, 0, 1, 1, 1 }, skin.sharedMesh.boneWeights.Select(w => w.boneIndex0));
        Assert.Equal(merged.Cast<Transform>(), skin.bones);
        Assert.All(merged.GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));

        var shared = Tri(0);
        var normals = Off<RecalculateNormals>("Normals");
        normals.gameObject.AddComponent<MeshFilter>().sharedMesh = shared;
        normals.gameObject.SetActive(true);
        Host.Step();
        // The component gives the filter a mesh of its own: the shared mesh stays without normals
        // while the filter's mesh gets them.
        Assert.Empty(shared.normals);
        Assert.All(normals.GetComponent<MeshFilter>().sharedMesh.normals, n => Near(new Vector3(0, 0, -1), n));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SmallBehavioursRotateCountCacheKeepAndSetTheFrameRate()
    {
        GameHost.Start();
        Host.Run(1);
        Assert.True(N["Bootstrap"] && N["EventSystem"]);
        var spin = T().gameObject.AddComponent<RotateY>();
        spin.speed = 90;
        var dial = new GameObject("Dial", typeof(RectTransform)).AddComponent<UIRotater>();
        dial.speed = 45; dial.axis = UIRotater.Axis.Z;
        var fps = T().gameObject.AddComponent<FPS>();
        var cache = Off<FontCacher>("Cache");
        cache.caches = new[] { new FontCacher.CacheFont { font = new Font(), size = 20, characters = "0123" } };
        cache.gameObject.SetActive(true);
        Host.Run(1);
        // A speed of 90 over 1 s reads back as a yaw of 270, that is -90.
        Near(270, spin.transform.eulerAngles.y, 0.1f);
        Time.timeScale = 0;
        Host.Run(1);
        // The dial turned 45 in the first second and 45 more with time scale 0, so it runs on
        // unscaled time.
        Near(90, dial.transform.eulerAngles.z, 0.1f);
        Time.timeScale = 1;
        Host.Run(1.2f);
        // Each number in the FPS text, split on " - ", is near 60 at the host's steady frame rate.
        Assert.All(fps.GetComponent<Text>().text.Split(" - "), f => Near(60, float.Parse(f)));
        // a coin counter that was never active shows its final value at once
        N["Coin"].SetActive(false);
        // Cloning the deactivated Coin gives an inactive copy that has never run.
        var counter = Object.Instantiate(N["Coin"]).GetComponent<UICounter>();
        counter.StartCounting(0, 5);
        Assert.Equal("5", counter.GetComponent<Text>().text);

        GameHost.Empty();
        var kept = new List<KeepAlive>();
        Host.RegisterScene("S", () => kept.Add(T().gameObject.AddComponent<KeepAlive>()));
        // Scene S is loaded twice, each load adding one KeepAlive.
        for (int i = 0; i < 2; i++) { SceneManager.LoadScene("S"); Host.Step(); }
        Host.Step();
        // The first KeepAlive survives both loads, while the one from the second load is
        // destroyed.
        Assert.True(kept[0]); Assert.False(kept[1]);
        var rate = Off<TargetFrameRate>("Rate");
        rate.target = 30; rate.vSyncCount = 0; rate.timeScale = 0.5f;
        rate.gameObject.SetActive(true);
        // TargetFrameRate applies its settings as soon as it is activated, without a frame step.
        Assert.Equal(new[] { 30, 0 }, new[] { Application.targetFrameRate, QualitySettings.vSyncCount });
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheJsNodeRunsItsCodeWithItsLocalsAndPrint()
    {
        GameHost.Empty();
        var node = new GameObject("Node").AddComponent<JSDebugNode>();
        node.Main();
        // Main logs Hello world.
        Assert.Equal("Hello world", Host.Log.Last());
        // Eval exposes the node's GameObject as _GO, its transform as tr, the component as _S and
        // a print that writes to the log.
        node.Eval("print(_GO.name + ' ' + tr.childCount + ' ' + _S.code.length); _GO.SetActive(false)");
        Assert.Equal("Node 0 " + node.code.Length, Host.Log.Last());
        Assert.False(node.gameObject.activeSelf);
    }
}
