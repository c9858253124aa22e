/*
 * Tests the pattern tooling from editing to play. A Board component is edited cell by cell,
 * resized, saved, reloaded and locked. The PatternDatabase is queried by difficulty and drives two
 * pattern strategies, and the exporter builds that database from pattern files. The legacy map
 * lists, the object pool and the enemy movers are then run in a started game. Each test begins
 * with GameHost.Empty or GameHost.Start and ends by checking that Host.Errors is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PatternToolTests
{
    /// <summary>
    /// The Board assertions read x and y of this scale as the board's two cell counts, with z
    /// staying 1.
    /// </summary>
    static Vector3 Scale(Component c) => c.transform.localScale;
    /// <summary>
    /// Builds the list from, from + 1, ..., from + count - 1; for example R(5, 5) is 5 to 9.
    /// </summary>
    static List<int> R(int from, int count) => Enumerable.Range(from, count).ToList();

    [Fact]
    public void BoardEditsSavesReloadsAndGuardsPatterns()
    {
        GameHost.Empty();
        // The patterns directory is created before the Board exists, because Save and SaveAs write
        // their files there.
        string map = Board.PatternsDirectory;
        Directory.CreateDirectory(map);
        var b = new GameObject("Board").AddComponent<Board>();
        Assert.Equal(new Vector3(9, 9, 1), Scale(b));
        // (0, 2) is selected twice and ends unset, so a repeated select toggles a cell back off;
        // (1, 2) stays set.
        b.OnCellSelect(1, 2); b.OnCellSelect(0, 2); b.OnCellSelect(0, 2); b.OnCellSelect(5, 0);
        Assert.True(b[1, 2]); Assert.False(b[0, 2]);
        // With gemPointEditing on, selects mark gem points instead of cells; of the picks (6, 3)
        // and (6, 5), only index 3 ends in PossibleGemIndices.
        b.gemPointEditing = true; b.OnCellSelect(6, 3); b.OnCellSelect(6, 5);
        b.gemPointEditing = false; b.scorePointEditing = true; b.OnCellSelect(-1, 4);
        Assert.Equal(new[] { 3 }, b.pattern.PossibleGemIndices);
        Assert.Equal(new[] { 4 }, b.pattern.ScorePointIndices);

        // Adding 2 + 1 columns on the sides and 1 + 2 rows at the ends grows the 9 by 9 board to
        // 12 by 12. The cell set at (1, 2) is then found at (3, 4).
        b.ExpandLeft(2); b.ExpandTop(1); b.ExpandBottom(2); b.ExpandRight(1);
        Assert.Equal(new Vector3(12, 12, 1), Scale(b));
        Assert.True(b[3, 4]);
        // Shrink trims the board to 7 by 5 and moves a set cell to (0, 0). It shifts the gem index
        // from 3 to 1 and the score index from 4 to 2.
        b.Shrink();
        Assert.Equal(new Vector3(7, 5, 1), Scale(b));
        Assert.True(b[0, 0]);
        Assert.Equal(new[] { 1 }, b.pattern.PossibleGemIndices);
        Assert.Equal(new[] { 2 }, b.pattern.ScorePointIndices);

        // FileName is relative to the patterns directory. Save writes exactly ToDataString's text,
        // Reset returns to a blank 9 by 9 board, and Reload restores the saved text and size.
        b.FileName = "wall.txt";
        b.Save();
        string saved = File.ReadAllText(Path.Combine(map, "wall.txt"));
        Assert.Equal(b.ToDataString(), saved);
        b.Reset();
        Assert.Equal(new Vector3(9, 9, 1), Scale(b));
        b.Reload();
        Assert.Equal(saved, b.ToDataString());
        Assert.Equal(new Vector3(7, 5, 1), Scale(b));

        // An absolute path inside the patterns directory is stored relative to it.
        b.FileName = Path.Combine(map, "sub", "a.txt");
        Assert.Equal(Path.Combine("sub", "a.txt"), b.FileName);
        // The second path is in a sibling directory whose name only begins with the patterns
        // directory's name. It is refused like the host-directory path: FileName keeps its last
        // value and SaveAs returns false.
        foreach (string outside in new[] { Path.Combine(GameHost.Dir, "x.txt"), Path.Combine(map + "2", "x.txt") })
        {
            b.FileName = outside;
            Assert.Equal(Path.Combine("sub", "a.txt"), b.FileName);
            Assert.False(b.SaveAs(outside));
        }
        Assert.False(File.Exists(Path.Combine(GameHost.Dir, "x.txt")));
        // The refusal is written to the log with an "Error:" prefix, yet Host.Errors stays empty
        // at the end.
        Assert.Contains("Error: Cannot set file name to " + Path.Combine(GameHost.Dir, "x.txt"), Host.Log);
        // SaveAs inside the directory succeeds and switches FileName to the new relative name.
        Assert.True(b.SaveAs(Path.Combine(map, "copy.txt")));
        Assert.Equal("copy.txt", b.FileName);
        Assert.Equal(saved, File.ReadAllText(Path.Combine(map, "copy.txt")));

        // While readOnly is set, selects, every expand, Shrink and FromDataString all leave the
        // data and the 7 by 5 size unchanged, and each refused edit logs "Pattern is READ ONLY".
        b.readOnly = true;
        b.OnCellSelect(0, 1); b.scorePointEditing = false; b.OnCellSelect(0, 1);
        b.ExpandLeft(1); b.ExpandRight(1); b.ExpandTop(1); b.ExpandBottom(1); b.Shrink();
        b.FromDataString(new Pattern().ToDataString());
        Assert.Equal(saved, b.ToDataString());
        Assert.Equal(new Vector3(7, 5, 1), Scale(b));
        Assert.Contains("Error: Pattern is READ ONLY", Host.Log);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ExportedDatabaseFeedsBothStrategies()
    {
        GameHost.Empty();
        var db = PatternDatabase.Instance;
        // The shipped database holds 15 patterns, five each at difficulties 0, 1 and 2, in index
        // order; difficulty 3 gives an empty list.
        Assert.Equal(15, db.Length);
        Assert.Equal(R(0, 5), db.PatternsWithDifficultyEqual(0));
        Assert.Equal(R(5, 5), db.PatternsWithDifficultyEqual(1));
        Assert.Equal(R(10, 5), db.PatternsWithDifficultyGreaterThan(1));
        Assert.Equal(R(5, 10), db.PatternsWithDifficultyGreaterThanOrEqualTo(1));
        Assert.Empty(db.PatternsWithDifficultyEqual(3));

        // Seed 3 makes the strategy's draws repeatable for the counts checked below.
        Random.InitState(3);
        var s = new PatternStrategy(db);
        List<Pattern> Draw(int score, int n) => Enumerable.Range(0, n).Select(i => s.GetPattern(score)).ToList();
        // At score 0 the first draw is an Empty pattern. Each following group of five holds
        // exactly one Empty with GameDefine.DeactiveLength columns and nothing in column 0. The
        // real draws are all difficulty 0, and the first five are distinct.
        var draws = Draw(0, 16);
        Assert.Equal(new[] { "Empty" }, draws.Take(1).Select(p => p.name));
        for (int k = 1; k < 16; k += 5)
            Assert.Single(draws.Skip(k).Take(5), p => p.name == "Empty" && p.Column == GameDefine.DeactiveLength && p.GetColumn(0).Count == 0);
        var real = draws.Where(p => p.name != "Empty").ToList();
        Assert.All(real, p => Assert.Equal(0, p.difficulty));
        Assert.Equal(5, real.Take(5).Distinct().Count());
        // Score 30 draws difficulties 0 and 1 only; score 40 adds difficulty 2.
        Assert.Equal(new[] { 0, 1 }, Draw(30, 40).Where(p => p.name != "Empty").Select(p => p.difficulty).Distinct().OrderBy(d => d));
        Assert.Equal(new[] { 0, 1, 2 }, Draw(40, 40).Where(p => p.name != "Empty").Select(p => p.difficulty).Distinct().OrderBy(d => d));
        // After Reset, six draws at score 0 hold two Empties. Once the play count has risen by
        // six, five draws after Reset hold only one.
        s.Reset();
        Assert.Equal(2, Draw(0, 6).Count(p => p.name == "Empty"));
        for (int i = 0; i < 6; i++) Settings.IncreasePlayCount();
        s.Reset();
        Assert.Equal(1, Draw(0, 5).Count(p => p.name == "Empty"));
        // Reseeding from the tick count lifts the fixed seed 3 from later Random use.
        Random.InitState(System.Environment.TickCount);

        var u = new UniformPatternStrategy(db);
        // At score 99, the uniform strategy returns entries 0 to 14 in order, then wraps to entry
        // 0. Reset starts it again at entry 0.
        Assert.Equal(R(0, 15).Append(0).Select(i => db[i]), Enumerable.Range(0, 16).Select(i => u.GetPattern(99)));
        u.Reset();
        Assert.Same(db[0], u.GetPattern(0));

        // A fresh host; pattern files now go into a Map folder under Application.dataPath, which
        // the exporter reads.
        GameHost.Empty();
        string map = Path.Combine(Application.dataPath, "Map");
        Directory.CreateDirectory(map);
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
        // notes.md is not a .txt file, and low-wall.txt is saved with an empty name.
        foreach (var (file, name, difficulty) in new[] { ("low-wall.txt", "", 0), ("high-WALL.txt", "high", 2), ("gap.txt", "gap", 1), ("notes.md", "notes", 0) })
            File.WriteAllText(Path.Combine(map, file), new Pattern { name = name, difficulty = difficulty }.ToDataString());
        var ex = new GameObject("Exporter").AddComponent<PatternsExporter>();
        ex.Load();
        // Load lists only the three .txt files.
        Assert.Equal(new[] { "gap.txt", "high-WALL.txt", "low-wall.txt" }, ex.Patterns.Select(Path.GetFileName).OrderBy(f => f));
        ex.SelectAll();
        // The filter "wall" matches both "low-wall" and "high-WALL", so matching ignores case.
        // After the reload, Selected equals the filtered Patterns.
        ex.filter = "wall";
        ex.Load();
        Assert.Equal(new[] { "high-WALL.txt", "low-wall.txt" }, ex.Patterns.Select(Path.GetFileName).OrderBy(f => f));
        Assert.Equal(ex.Patterns, ex.Selected);
        ex.DeSelectAll();
        Assert.Empty(ex.Selected);
        ex.SelectAll();
        // Exporting into Resources records lastExportFile relative to dataPath. The database then
        // holds the exported patterns in Patterns order, and the unnamed one takes its file name
        // without ".txt".
        ex.Export(Path.Combine(Application.dataPath, "Resources", "PatternDatabase.txt"));
        Assert.Equal(Path.Combine("Resources", "PatternDatabase.txt"), ex.lastExportFile);
        db = PatternDatabase.Instance;
        Assert.Equal(ex.Patterns.Select(f => Path.GetFileName(f) == "low-wall.txt" ? "low-wall" : "high"), R(0, 2).Select(i => db[i].name));
        Assert.Equal("high", db[db.PatternsWithDifficultyGreaterThan(1).Single()].name);
        // A target in a sibling of dataPath leaves lastExportFile null.
        Directory.CreateDirectory(Application.dataPath + "2");
        ex.Export(Path.Combine(Application.dataPath + "2", "db.txt"));
        Assert.Null(ex.lastExportFile);

        // After "high" is written and parsed, that pattern is under test; ClearConfig followed by
        // Parse turns testing off.
        TestPatternConfig.WriteConfig("high");
        TestPatternConfig.Parse();
        Assert.True(TestPatternConfig.IsTestingPattern());
        Assert.Equal("high", TestPatternConfig.GetTestPattern());
        TestPatternConfig.ClearConfig();
        TestPatternConfig.Parse();
        Assert.False(TestPatternConfig.IsTestingPattern());
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// For every column, the road cube's y and the y of each box stacked on it, rounded and sorted,
    /// must equal the pattern's column values. An empty column must match a single -5, a sunk cube.
    /// </summary>
    static bool Shows(Pattern p, CubeUnit[] roads) => Enumerable.Range(0, p.Column).All(c =>
        new[] { roads[c].Position.y }.Concat(PreloadScene.Instance.boxSG.listBoxUsing[roads[c].index].Select(g => g.transform.position.y))
            .Select(y => (int)System.Math.Round(y)).OrderBy(y => y).SequenceEqual(p.GetColumn(c).DefaultIfEmpty(-5)));

    [Fact]
    public void LegacyMapsAndSpawnersWork()
    {
        GameHost.Start();
        var m0 = Map.getObjectMap(0);
        Assert.Equal(new[,] { { true, true, true }, { false, true, false } }, m0.GetArrayRoad());
        Assert.Equal(12, Map.listObjectMap.Count);
        Map.LoadMap();
        // After LoadMap, maps 0 to 3 have 3, 4, 5 and 7 columns, and an id past the list returns
        // map 0.
        Assert.Equal(new[] { 3, 4, 5, 7 }, R(0, 4).Select(i => Map.getObjectMap(i).GetMaxCol() + 1));
        Assert.Same(Map.listObjectMap[0], Map.getObjectMap(99));
        // A header line and the line "1 0" give a two-by-one road array.
        Assert.Equal(new[,] { { false }, { true } }, new ObjectMap(new List<string> { "H", "1 0" }).GetArrayRoad());

        // SetList splits the 112 map ids into an easy list and 88 hard ones.
        GetPattem.SetList();
        var easy = GetPattem.listEasy.ToList();
        Assert.Equal(88, GetPattem.listHard.Count);
        // Each GetListMap call must remove exactly one id from the watched list and return that
        // id's map; the drawn ids come back sorted.
        List<int> Drawn(System.Func<List<int>> list, int n) => Enumerable.Range(0, n).Select(i =>
        {
            var before = list().ToList();
            var map = GetPattem.GetListMap();
            int id = before.Except(list()).Single();
            Assert.Same(Map.getObjectMap(id), map);
            return id;
        }).OrderBy(id => id).ToList();
        // Twenty-four draws use up the easy list once. Another draw leaves 23 ids, so the list was
        // refilled before it was drawn from, and the hard list stays untouched.
        Assert.Equal(easy, Drawn(() => GetPattem.listEasy, 24));
        Assert.Equal(88, GetPattem.listHard.Count);
        GetPattem.GetListMap();
        Assert.Equal(23, GetPattem.listEasy.Count);
        // Sixteen ON_EARN_SCORE events switch drawing to the hard list. Its 88 draws return every
        // id not in the easy list, and the easy list keeps 23.
        for (int i = 0; i < 16; i++) EventManager.TriggerEvent("ON_EARN_SCORE", null);
        Assert.Equal(R(0, 112).Except(easy), Drawn(() => GetPattem.listHard, 88));
        Assert.Equal(23, GetPattem.listEasy.Count);

        typeTime.LoadMap();
        Assert.Equal(new[] { new Vector2(1, 2), new Vector2(3, 3), new Vector2(2, 3), new Vector2(4, 4), new Vector2(3, 2), new Vector2(2, 4) }, typeTime.getObjectMap.listTypeTime);

        // The holder stays inactive until listInputObj is set, because Unity calls Awake on
        // AddComponent only for active objects.
        var holder = new GameObject("Pool");
        holder.SetActive(false);
        var pool = holder.AddComponent<PoolObj>();
        pool.listInputObj = new[] { new InputObj { type = TypeObj.Leaf, prefObject = Host.MakePrefab("Leaf"), firstCount = 2, isDeActive = true } };
        holder.SetActive(true);
        Assert.Same(pool, PoolObj.Main);
        // The two objects made up front (firstCount) come out inactive, and the third, made on
        // demand, comes out active. All three are distinct and tagged Leaf through IndexObj.
        var got = R(0, 3).Select(i => pool.GetObj(TypeObj.Leaf)).ToList();
        Assert.Equal(new[] { false, false, true }, got.Select(g => g.activeSelf));
        Assert.All(got, g => Assert.Equal(TypeObj.Leaf, g.GetComponent<IndexObj>().GetIndex()));
        Assert.Equal(3, got.Distinct().Count());
        // An object given back with SetObj is the next one GetObj hands out; a type with no entry
        // throws KeyNotFoundException.
        pool.SetObj(got[0]);
        Assert.Same(got[0], pool.GetObj(TypeObj.Leaf));
        Assert.Throws<KeyNotFoundException>(() => pool.GetObj(TypeObj.Gem));

        Assert.True(GameHost.RunUntil(() => Scenes.Named.ContainsKey("Player") && PatternMovementController.Instance != null, 2));
        GameHost.Find<PlayerControler>("Player").enabled = false; // the ring's indices stay put
        var road = PreloadScene.Instance.roadCtr;
        // Restore resets the road and the box stacks, then steps one frame so the next move starts
        // from a flat ring.
        void Restore() { road.Reset(); PreloadScene.Instance.boxSG.ResetListBox(); Host.Step(); }
        // One object carries EnemyControl and all four mover components, so its calls can reach
        // each mover.
        var ec = new GameObject("Enemy", typeof(EnemyControl), typeof(Type1_MoveDown), typeof(Type2_MoveUp), typeof(Type3_MoveIn), typeof(Type4_MoveFall)).GetComponent<EnemyControl>();
        // At home Type3 stops before its first column, Type1 sinks anyway: one sunk stretch per five calls.
        int sunk = 0;
        for (int i = 0; i < 5; i++)
        {
            Restore();
            var roads = road.GetRoads(GameDefine.DeactiveLength);
            int n = ec.CallEnemy();
            Host.Run(1.5f);
            if (roads.All(r => r.Position.y < -4.99f)) { sunk++; Assert.Equal(GameDefine.DeactiveLength, n); }
            else Assert.All(roads, r => Assert.Equal(0, r.Position.y, 3));
        }
        Assert.Equal(1, sunk);
        // In play state, CallPattern and each mover must show a whole pattern on the roads they
        // return.
        MainState.StatePlay();
        var wall = new Pattern();
        // A 3 by 3 pattern with moveType 1, placed on a three-road stretch.
        wall.FromDataString("moveType: 1\nsize: 3 3\n#..\n#.#\n#..\n");
        Restore();
        var ring = road.GetRoads(3);
        ec.CallPattern(wall, ring);
        Host.Run(1.5f);
        Assert.True(Shows(wall, ring));
        Restore();
        // Type3's Move returns the pattern's column count, 3.
        Assert.Equal(3, Type3_MoveIn.instance.Move(wall, true));
        Host.Run(1.5f);
        Assert.True(Shows(wall, ring));
        // Every database pattern plus a five-column Empty; whatever Type2 or Type4 raises must
        // match one of these with the returned number of columns.
        var all = R(0, PatternDatabase.Instance.Length).Select(i => PatternDatabase.Instance[i]).Append(Pattern.EmptyPattern(5)).ToList();
        foreach (System.Func<bool, int> mover in new System.Func<bool, int>[] { Type2_MoveUp.instance.MoveUpCubes, Type4_MoveFall.instance.MoveUpCubes })
        {
            Restore();
            int n = mover(false);
            var roads = road.GetRoads(n);
            Host.Run(1.5f);
            Assert.Contains(all, p => p.Column == n && Shows(p, roads));
        }
        // MoveIn slides a cube in onto row 1 and gives it the gem; the lowered base cube gets none.
        var lifted = new Pattern();
        lifted.FromDataString("moveType: 4\nsize: 2 1\ngems: 2,0\n#\n.\n");
        Restore();
        PreloadScene.Instance.gemCtr.Resetgem();
        PatternMovementController.Instance.Move(lifted, road.GetRoads(1), 1);
        Host.Run(1.5f);
        Assert.Single(PreloadScene.Instance.gemCtr.GetComponentsInChildren<GemUnit>(), g => g.IsOn());
        Assert.Empty(Host.Errors);
    }
}
