// The host example: it does Unity's part for the game and no more. It builds the scene objects the
// code finds by name or tag, with their inspector values, adds Main, runs frames and takes typed
// commands (one a line, from a script file or standard input):
//   click PATH | press PATH | release PATH | type PATH TEXT | wait SECONDS | screen [PATH]
//   key KEYCODE | send OBJECT METHOD [ARG] | pause | resume | quit | repeat N COMMAND
// PATH is a path of object names from a scene root (UIRoot/NGUI_Main(Clone)/functionBtns/RankBtn),
// or from UIRoot when it does not start with a root's name.
// Settings: GAME_SERVER_URL (the game server, default http://127.0.0.1:8787/), GAME_DATA_PATH
// (save folder), GAME_RESOURCES_PATH (Resources folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Host
{
    static GameObject uiRoot;
    static bool sceneUiBuilt;

    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        BuildScene();
        string line;
        while (!Engine.HasQuit && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Command(line);
        }
        if (!Engine.HasQuit) Engine.Quit();
        return 0;
    }

    static GameObject Make(string name, Transform parent, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>The scene objects that must exist before Main.Awake.</summary>
    static void BuildScene()
    {
        uiRoot = Make("UIRoot", null);
        Make("Load", Make("Loading", uiRoot.transform, "Loading").transform, "Load").AddComponent<UITexture>();
        GameObject boss = Make("Boss", null, "Boss");
        boss.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("AnimatorController/boss");
        Make("bossIcon", boss.transform).AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Monster/bossIcon");
        Make("Hero", null, "Hero");
        Make("SoundManage", null);
        Make("PointMe", uiRoot.transform);
        Make("pickUpCoin", null).AddComponent<PickUpCoin>();
        GameObject back = Make("BackGroundClick", null);
        back.AddComponent<BoxCollider>();
        back.AddComponent<BackGroundClick>();

        BuildSceneUi();
        GameObject main = Make("Main", null);
        main.SetActive(false);
        main.AddComponent<GuidLog>().XXXXX = false;
        PayShowCtr pay = main.AddComponent<PayShowCtr>();
        string[] packs = { "One", "Two", "Three", "Four" };
        GameObject popups = Make("PayPopup", uiRoot.transform);
        for (int i = 0; i < 4; i++)
        {
            pay.easyPay[i] = Make(packs[i], popups.transform);
            string pack = packs[i];
            Button(pay.easyPay[i], "Buy", () => GameObject.Find("firstCost").GetComponent<showFirstCost>().Buy(pack));
            Button(pay.easyPay[i], "Close", pay.CloseEasyPay);
        }
        main.AddComponent<Main>().UrlPhpPath = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8787/";
        main.SetActive(true);
        Frame();
    }

    static GameObject Button(GameObject parent, string name, Action action)
    {
        GameObject go = Make(name, parent.transform);
        go.AddComponent<UIButton>();
        UIEventListener.Get(go).onClick = o => action();
        return go;
    }

    /// <summary>
    /// playerGuid and firstCost live beside the NGUI_Main panel: built inactive before Main, they
    /// are switched on once it is instantiated, so their Starts run before NGUI_Main.Start (the
    /// guide steps a loaded monster count back before InitGateMonster counts it up) and find
    /// Cur_progress; playerGuid.Start runs before showFirstCost.Start.
    /// </summary>
    static void BuildSceneUi()
    {
        GameObject guidObj = Make("playerGuid", uiRoot.transform);
        guidObj.SetActive(false);
        GameObject costObj = Make("firstCost", uiRoot.transform);
        costObj.SetActive(false);
        playerGuid guid = guidObj.AddComponent<playerGuid>();
        guid.begin = true;
        guid.costCtr = costObj;
        guid.fight_Guid = Make("fight_Guid", guidObj.transform);
        guid.allSet = Make("allSet", guidObj.transform);
        for (int i = 0; i < 2; i++)
        {
            guid.player_LevelUpGuid[i] = Make("player_LevelUpGuid" + i, guidObj.transform);
            guid.get_HeroGuid[i] = Make("get_HeroGuid" + i, guidObj.transform);
        }
        Button(guid.player_LevelUpGuid[0], "Button", guid.PlayerLevelUpGuid_2);
        Button(guid.player_LevelUpGuid[1], "Button", guid.PlayerLevelUpGuid_3);
        Button(guid.get_HeroGuid[0], "Button", guid.GetHeroGuid_2);
        Button(guid.get_HeroGuid[1], "Button", guid.GetHeroGuid_3);

        showFirstCost cost = costObj.AddComponent<showFirstCost>();
        cost.playerGu = guidObj;
        GameObject model = Resources.Load("Hero/HeroModel") as GameObject;
        cost.mingren = model;
        cost.zuozhu = model;
        cost.liudao = model;
        cost.backGround = Make("backGround", costObj.transform);
        cost.b = Make("Point", costObj.transform);
        for (int i = 0; i < 3; i++)
        {
            cost.cost[i] = Make("cost" + i, costObj.transform);
            cost.icons[i] = Make("icon" + i, costObj.transform);
            cost.copyIcons[i] = Make("copyIcon" + i, costObj.transform);
        }
        Action[] pays = { cost.payOne, cost.payTwo, cost.payThree };
        for (int i = 0; i < 3; i++)
        {
            GameObject panel = cost.cost[i];
            Button(cost.icons[i], "Button", cost.ShowCost);
            Button(panel, "Buy", pays[i]);
            Button(panel, "DoNotBuy", () => { cost.DoNotBuy(); cost.ClosTap(panel); });
        }
    }

    static void Frame()
    {
        Engine.Frame();
        if (!sceneUiBuilt && GameObject.Find("NGUI_Main(Clone)") != null)
        {
            sceneUiBuilt = true;
            uiRoot.transform.FindChild("playerGuid").gameObject.SetActive(true);
            uiRoot.transform.FindChild("firstCost").gameObject.SetActive(true);
        }
    }

    static void Command(string line)
    {
        string[] part = line.Split(' ', 2);
        string rest = part.Length > 1 ? part[1] : "";
        switch (part[0])
        {
            case "click":
            case "press":
            case "release":
                GameObject go = FindPath(rest);
                if (go == null) { Console.WriteLine("host: no active object " + rest); return; }
                if (part[0] == "click") UICamera.Click(go); else UICamera.Press(go, part[0] == "press");
                Frame();
                break;
            case "type":
                string[] p = rest.Split(' ', 2);
                GameObject field = FindPath(p[0]);
                if (field == null) { Console.WriteLine("host: no active object " + p[0]); return; }
                field.GetComponent<UIInput>().value = p.Length > 1 ? p[1] : "";
                Frame();
                break;
            case "wait":
                float end = Time.time + float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture);
                while (Time.time < end - 0.0001f && !Engine.HasQuit) Frame();
                break;
            case "screen":
                GameObject top = rest.Length > 0 ? FindPath(rest) : uiRoot;
                if (top != null) Print(top.transform, rest.Length > 0 ? rest : "UIRoot");
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                Frame();
                Frame();
                break;
            case "send":
                string[] s = rest.Split(' ', 3);
                GameObject.Find(s[0]).SendMessage(s[1], s.Length > 2 ? s[2] : null);
                Frame();
                break;
            case "repeat":
                string[] r = rest.Split(' ', 2);
                for (int n = int.Parse(r[0]); n > 0; n--) Command(r[1]);
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "sleep":
                System.Threading.Thread.Sleep((int)(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) * 1000));
                break;
            case "resume":
                Engine.Pause(false);
                Frame();
                break;
            case "quit":
                Engine.Quit();
                Engine.HasQuit = true;
                break;
            default:
                Console.WriteLine("host: unknown command " + part[0]);
                break;
        }
    }

    /// <summary>Walks names without creating anything; only active objects count.</summary>
    static GameObject FindPath(string path)
    {
        string[] names = path.Split('/');
        Transform cur = null;
        foreach (GameObject root in Engine.Roots())
        {
            if (root.name == names[0] && root.activeSelf) cur = root.transform;
        }
        int i = 1;
        if (cur == null) { cur = uiRoot.transform; i = 0; }
        for (; i < names.Length && cur != null; i++)
        {
            Transform next = null;
            for (int c = 0; c < cur.childCount; c++)
            {
                Transform child = cur.GetChild(c);
                if (child.name == names[i] && child.gameObject.activeSelf) { next = child; break; }
            }
            cur = next;
        }
        return cur == null ? null : cur.gameObject;
    }

    /// <summary>
    /// Prints the active objects below t, one path a line, with label texts, slider and toggle
    /// values, disabled buttons, hidden sprites and whether an audio source plays. Objects moved
    /// off screen (|x| of 1000 or more) are left out.
    /// </summary>
    static void Print(Transform t, string path)
    {
        StringBuilder sb = new StringBuilder(path);
        UILabel label = Has<UILabel>(t);
        if (label != null) sb.Append(" \"").Append(label.text).Append('"');
        UISlider slider = Has<UISlider>(t);
        if (slider != null) sb.Append(" slider=").Append(slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        UIToggle toggle = Has<UIToggle>(t);
        if (toggle != null) sb.Append(toggle.value ? " [on]" : " [off]");
        UIButton button = Has<UIButton>(t);
        if (button != null && !button.isEnabled) sb.Append(" [disabled]");
        AudioSource audio = Has<AudioSource>(t);
        if (audio != null) sb.Append(audio.isPlaying ? " [playing]" : " [silent]");
        SpriteRenderer sprite = Has<SpriteRenderer>(t);
        if (sprite != null && !sprite.enabled) sb.Append(" [hidden]");
        Console.WriteLine(sb.ToString());
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.gameObject.activeSelf && Math.Abs(c.localPosition.x) < 1000)
                Print(c, path + "/" + c.name);
        }
    }

    /// <summary>GetComponent without the placeholder rule adding anything.</summary>
    static T Has<T>(Transform t) where T : Component
    {
        T[] found = t.gameObject.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }
}
