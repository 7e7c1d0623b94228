// The start. Unity is the host of these scripts; here this program does the host's part: it builds
// the objects the boot scene holds and the battle scene's builder (engine scenes are not written),
// signs the device's account in, runs frames, and prints what the game's code did.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Stays null until the battle scene's builder runs, and the frame loop below waits on it.
        Prinovio.TableView heroList = null;
        // Only registers the builder; it runs when the game code loads the scene named
        // InitGame.BattleScene, which creates that scene's controllers and the hero list.
        EngineHost.RegisterScene(InitGame.BattleScene, () =>
        {
            Console.WriteLine("scene " + InitGame.BattleScene + " loaded");
            new GameObject("ActionController", typeof(ActionController));
            new GameObject("MainUIController", typeof(MainUIController));
            new GameObject("PopupManager", typeof(CalviNor.PopupManager));
            heroList = HeroList();
        });

        // The boot scene.
        new GameObject("Dispatcher", typeof(Dispatcher));
        new GameObject("IAPController", typeof(IAPController));
        new GameObject("GSController", typeof(GSController));
        new GameObject("ParseController", typeof(ParseController));
        var loadingBar = EngineHost.Wire(new GameObject("LoadingBar", typeof(RectTransform), typeof(ProgressBar)));
        // The loading bar is handed to InitGame before any frame runs, so the component has it
        // from its first update.
        EngineHost.SetField(new GameObject("InitGame").AddComponent<InitGame>(), "loadingBar", loadingBar.GetComponent<ProgressBar>());
        GameAgent.Instance.GiveAccount("player-1", "token-1");

        var label = loadingBar.GetComponentInChildren<TMPro.TextMeshProUGUI>();
        string shown = label.text;
        // Runs up to 600 frames, stopping as soon as the battle scene's builder has set heroList.
        for (int frame = 0; heroList == null && frame < 600; frame++)
        {
            EngineHost.Frame();
            // The assignment inside the print updates shown, so each new label text is printed
            // once.
            if (label.text != shown) Console.WriteLine("loading bar: " + (shown = label.text));
        }
        ParseController parse = SceneInstance<ParseController>.Instance;
        Console.WriteLine("login: " + (GameSave.GameServiceActive ? "signed in to the game service as " : "no sign-in, guest ") + parse.UserId + ", token " + parse.AuthToken);

        EngineHost.Frame();
        EngineHost.Frame();
        // Only the cells that are HeroCell are kept, and they are put in row order for the
        // printout.
        var rows = heroList.GetAllCell().OfType<HeroCell>().OrderBy(cell => cell.RowNumber).ToList();
        Console.WriteLine("hero list: " + rows.Count + " rows shown, " + DataCenter.HeroDataDic.Count + " heroes");
        foreach (HeroCell row in rows.Take(3))
        {
            // With false, inactive children are skipped, and empty texts are dropped before
            // joining.
            Console.WriteLine("  row " + row.RowNumber + ": " + string.Join(" | ", row.GetComponentsInChildren<Text>(false).Select(text => text.text).Where(text => text.Length > 0)));
        }
    }

    /// <summary>The hero table, as the battle scene's prefab holds it: a table view and its cells.</summary>
    private static Prinovio.TableView HeroList()
    {
        // Makes count children, each with an Image, under parent; count 4 gives Child0 to Child3.
        GameObject[] Children(GameObject parent, int count) => Enumerable.Range(0, count).Select(i =>
        {
            var child = new GameObject("Child" + i, typeof(Image));
            child.transform.SetParent(parent.transform, false);
            return child;
        }).ToArray();
        var heroCell = EngineHost.Prefab(null, () =>
        {
            // Reads the private fields skillSetter and levelupButton after Wire, so they must be
            // set by then; First throws if no field has that name.
            var cell = EngineHost.Wire(new GameObject("HeroCell", typeof(RectTransform), typeof(HeroCell))).GetComponent<HeroCell>();
            var fields = typeof(HeroCell).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var skills = (SkillSetter)fields.First(f => f.Name == "skillSetter").GetValue(cell);
            EngineHost.SetField(skills, "skillBoxes", Children(skills.gameObject, 4).Select(box => box.GetComponent<Image>()).ToArray());
            var levelup = (HeroUpgradeButton)fields.First(f => f.Name == "levelupButton").GetValue(cell);
            EngineHost.SetField(levelup, "multipleButtons", Children(cell.gameObject, 2));
            // Hooks the main button's click to the cell the way a saved prefab listener would be.
            EngineHost.AddPersistentListener(levelup.MainButton.onClick, cell.OnFirstClick);
            EngineHost.SetField(cell, "dieBlock", Children(cell.gameObject, 1));
            EngineHost.SetField(cell, "lockObjects", Children(cell.gameObject, 1));
            return cell.gameObject;
        });
        var shopCell = EngineHost.Prefab(null, () => EngineHost.Wire(new GameObject("ShopCell", typeof(RectTransform), typeof(ShopCell))));

        var list = EngineHost.Wire(new GameObject("HeroList", typeof(Prinovio.TableView)));
        // Unity delays Awake and OnEnable of components added to an inactive object until it is
        // activated, so HeroesTableView gets its fields before either runs.
        list.SetActive(false);
        ((RectTransform)list.transform).sizeDelta = new Vector2(100, 3000);
        var table = list.AddComponent<HeroesTableView>();
        EngineHost.SetField(table, "tableViewScript", list.GetComponent<Prinovio.TableView>());
        EngineHost.SetField(table, "tableViewCell", heroCell.GetComponent<HeroCell>());
        EngineHost.SetField(table, "shopCell", shopCell.GetComponent<ShopCell>());
        list.SetActive(true);
        return list.GetComponent<Prinovio.TableView>();
    }
}
