// Stands in for the game's Unity scenes and the prefabs that break the naming rule: what each scene of
// csGameManager.InitDic holds (an NGUI root tagged "MainRoot" with a UICamera, the scene's controller and its page).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    // --scene NAME: the boot scene then does not move on to the Opening.
    public static string StartScene;

    // scene name -> { controller, page, other parts of the scene } (null: the scene has none); the boot, Login and story
    // scenes have builders of their own.
    private static readonly Dictionary<string, Type[]> Table = new Dictionary<string, Type[]>
    {
        { "Opening", new[] { typeof(csOpening), null } },
        { "Title", new[] { null, typeof(csTitlePage) } },
        { "Toppage", new[] { null, typeof(csTopDetectTopPage) } },
        { "Regist", new[] { typeof(csRegist), typeof(csRegistPage) } },
        { "ResourcesDownload", new[] { typeof(csResourcesDownload), typeof(csResourcesDownloadPage) } },
        { "LoadStory", new[] { typeof(csLoadStory), typeof(csLoadStoryPage) } },
        { "ReadyStory", new[] { typeof(csReadyStory), null } },
        { "StoryResult", new[] { typeof(csStoryResult), null } },
        { "StoryMap", new[] { typeof(csStoryMap), typeof(csStoryMapFieldGenerator), typeof(csStoryHPLabelCount), typeof(csGemLabelCount), typeof(csKitaPointLabelCount), typeof(csLevelLabelCount), typeof(csStoryHpSprites) } },
        { "Help", new[] { typeof(csHelp), null } },
        { "StaffRoll", new[] { typeof(csStaffRoll), typeof(csStaffRollPage) } },
        { "Shop", new[] { typeof(csShop), typeof(csShopPage), typeof(csGemLabelCount) } },
        { "Mission", new[] { typeof(csMission), null } },
        { "testSound", new Type[] { null, null } },
        { "test3DRoom", new Type[] { null, null } },
        { "testSS", new Type[] { null, null } },
        { "testDoubtAnimation", new[] { null, typeof(csTestDoubtAnimation) } },
        { "testAnimation", new Type[] { null, null } },
        { "testStoryPosTestMove", new Type[] { null, null } },
        { "testDataUpdate", new[] { null, typeof(csTestDataUpdate) } },
        { "MockToppage", new[] { null, typeof(csTopDetectTopPage) } },
        { "testDepth2", new[] { typeof(csTestDepth2), null } },
    };

    public static void Register()
    {
        Player.SceneBuilder = Build;
        // A popup's root carries the panel that sets its depth.
        Player.PrefabRootBuilder = go => { if (go.GetComponent<csPopupComponentBase>() != null) go.AddComponent<UIPanel>(); };
        // The story menus' story is set by the header, the settings menu's by the money menu.
        Player.Unwired.Add("csStoryMenuBase._story");
        Player.Unwired.Add("csStoryMenuMoney._story");
        Player.PrefabTable["Project/Detect/Prefabs/Common/LoadingMessage"] = typeof(UILabel);
        Player.PrefabTable["Project/Detect/Prefabs/Common/BottomMessage"] = typeof(csBottomMessagePop);
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/BottomMessage"] = go => go.AddComponent<UIPanel>();
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/TouchEffect"] = go => go.AddComponent<UIPanel>();
        // The story's view objects: 7 characters, 2 backgrounds, 2 background and 4 picture effect layers, 3 front effects.
        Player.ArrayLengths["csStoryDraw._talkChars"] = 7;
        Player.ArrayLengths["csStoryDraw._bgs"] = 2;
        Player.ArrayLengths["csStoryDraw._efBgs"] = 2;
        Player.ArrayLengths["csStoryDraw._efCgs"] = 4;
        Player.ArrayLengths["csStoryDraw._efFronts"] = 3;
        // The story's in-scene loader of the next scene.
        Player.PrefabTable["Prefabs/Story/LoadStory"] = typeof(csReloadStoryManager);
        // Three choice buttons, three doubt orbs; the doubt cut-ins (the dummy ones the doubt phase plays) and the light orb.
        Player.ArrayLengths["csSelectObj._btnSelects"] = 3;
        Player.ArrayLengths["csStoryDoubtOrbs._doubtOrbs"] = 3;
        // The bookmark fly-out's four buttons (named in the Story scene) and targets; the bookmark list's three rows.
        Player.ArrayLengths["csStorySioriMenu._spriteSioriMenus"] = 4;
        Player.ArrayLengths["csStorySioriMenu._objTargets"] = 4;
        Player.ArrayLengths["csStorySioriList._labelSioris"] = 3;
        foreach (string doubt in new[] { "DoubtTrue", "DoubtNeutral", "DoubtFalse" })
            Player.PrefabTable["Prefabs/Story/Animation/Dammy/" + doubt] = typeof(csDoubtAnimation);
        foreach (string doubt in new[] { "DoubtTrue", "DoubtFalse" }) Player.PrefabTable["Prefabs/Story/Animation/" + doubt] = typeof(csDoubtAnimation);
        // The depth test's portrait.
        Player.ArrayLengths["csTestDepth2._talkChar"] = 1;
        Player.PrefabTable["Prefabs/Story/Animation/DoubtLightOrb"] = typeof(csDoubtLightOrbAnimation);
        Player.PrefabTable["Project/Detect/Prefabs/TopPage"] = typeof(csTopDetectTopPage);
        Player.PrefabTable["Prefabs/TopPage/TopPageOld"] = typeof(csTopProjectTopPage);
        Player.PrefabTable["Project/Detect/Prefabs/Mission/KaitouType1"] = typeof(csMissionKaitouType1);
        Player.PrefabTable["Project/Detect/Prefabs/Mission/KaitouType2"] = typeof(csMissionKaitouType2);
        foreach (string popup in new[] { "Popup", "PopupL", "PopupLScroll" })
        {
            Player.PrefabTable["Project/Detect/Prefabs/Common/" + popup] = typeof(csPopup);
            Player.PrefabBuilders["Project/Detect/Prefabs/Common/" + popup] = Popup;
        }
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/MoveDevicePopup"] = MoveDevice;
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/MoveDevicePage"] = MoveDevice;
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/RegistNamePopup"] = RegistNamePopup;
        // The liars page's six faces; the statements page's two statement slots, each a button that selects it.
        Player.ArrayLengths["csStoryResultKaitouLiars._texCharImg"] = 6;
        Player.ArrayLengths["csStoryResultSpeechesSubList._speechItems"] = 2;
        Player.PrefabBuilders["Project/Detect/Prefabs/StoryResult/StoryResultSpeeches"] = root =>
        {
            Player.Wire(root);
            foreach (csStoryResultSpeechesSubListItem item in root.GetComponentsInChildren<csStoryResultSpeechesSubListItem>(true)) item.gameObject.AddComponent<ButtonCall>().Method = "OnSelectSpeech";
        };
        // A help question is a button that selects it.
        Player.PrefabBuilders["Project/Detect/Prefabs/Help/HelpQuestionItem"] = root => root.AddComponent<ButtonCall>().Method = "OnSelectItem";
        // The tutorial: a panel over the screen with the story's drawing; its button tells the tutorial its event.
        Player.PrefabBuilders["Project/Detect/Prefabs/Tutorial/Tutorial"] = root =>
        {
            root.AddComponent<UIPanel>();
            Player.Wire(root);
            Draw(root);
            Field(root.GetComponentInChildren<csStoryBtnImg>(), "_noticeTarget", root);
            Field(root.GetComponentInChildren<csStoryBtnImg>(), "_messageUpdateToStory", "OnBtnEvent");
        };
        // The stage-clear page's unlocked stage files: left, center, right, and the two of a pair.
        Player.ArrayLengths["csStoryResultDetectPerfect._texOpenFiles"] = 5;
        // The reinvestigation page: its cards in a grid centred in a scroll view.
        Player.PrefabTable["Project/Detect/Prefabs/StoryResult/DetectReinvestigationItem"] = typeof(csStoryResultDetectReinvestigationItem);
        Player.PrefabBuilders["Project/Detect/Prefabs/StoryResult/StoryResultDetectReinvestigation"] = root =>
        {
            csStoryResultDetectReinvestigation page = root.GetComponent<csStoryResultDetectReinvestigation>();
            GameObject grid = Child(Child(root, "scrollView", typeof(UIScrollView)), "grid", typeof(UIGrid));
            Field(page, "_scrollView", grid.transform.parent.GetComponent<UIScrollView>());
            Field(page, "_grid", grid.GetComponent<UIGrid>());
            Field(page, "_centerOnChild", grid.AddComponent<UICenterOnChild>());
            PageDots(root, grid);
        };
        // The character profiles: a panel, three file items.
        Player.PrefabBuilders["Project/Detect/Prefabs/StoryMap/StoryMapDetectProfile"] = root => root.AddComponent<UIPanel>();
        Player.ArrayLengths["csStoryMapDetectProfile._profileItems"] = 3;
        Player.PrefabTable["Project/Detect/Prefabs/StoryMap/StorySubListItem"] = typeof(csStoryMapThiefSubListItem);
        Player.PrefabTable["Project/Detect/Prefabs/StoryMap/MapAdvicePage"] = typeof(csStoryMapMoneyAdvice);
        // The money advice page's and the money result's ending animation, drawn in NGUI's order by a UIUnityRenderer on the same
        // object; the thief result's side-story items.
        foreach (string money in new[] { "StoryMap/MapAdvicePage", "StoryResult/StoryResultMoneyPage" })
            Player.PrefabBuilders["Project/Detect/Prefabs/" + money] = root =>
                Field(root.GetComponent<MonoBehaviour>(), "_spriteAniEnding", Child(root, "spriteAniEnding", typeof(UIUnityRenderer)).AddComponent<SsSprite>());
        Player.PrefabTable["Project/Detect/Prefabs/StoryResult/ResultSubStoryItem"] = typeof(csStoryResultPageSubListItem);
        // The field map's line is a sprite; the HP header has its two count modes (gauge, label) and five HP marks.
        Player.PrefabTable["Prefabs/StoryMap/LinePrefab"] = typeof(UISprite);
        Player.ArrayLengths["csStoryHPLabelCount._widgets"] = 2;
        Player.ArrayLengths["csStoryHpSprites._spritesHp"] = 5;
        // The recommend-coin offers: the Detect popup, the Money popup and its buttons.
        Player.PrefabTable["Project/Detect/Prefabs/Common/RecommandCoinPopup"] = typeof(csRecommandCoinDetectPopup);
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/RecommandCoinMoneyOnlyButton"] = root => Field(root.GetComponent<csRecommandCoinMoneyOnlyButton>(), "_keyCoinId", "popup_money_coin");
        Player.PrefabBuilders["Prefabs/Common/WebInquiry"] = WebInquiry;
        Player.PrefabTable["Project/Detect/Prefabs/Common/CharacterProfileDetailPopup"] = typeof(csCharacterProfilePopup);
        // The pickers' wraps are endless pickers (the UIWrapContent beside csPickerItem): the coin picker's and the age picker's two.
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/SelectCoinPopup"] = root => Pickers(root, "_wrap");
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/SelectAgePopup"] = root => Pickers(root, "_wrap01", "_wrap02");
        // The age picker's year and month items.
        Player.PrefabTable["Project/Detect/Prefabs/Common/PickerItemYear"] = Player.PrefabTable["Project/Detect/Prefabs/Common/PickerItemMonth"] = typeof(csPickerItem);
        // The Detect-2 promotion: its two buttons, with the app and without.
        Player.PrefabTable["Project/Detect/Prefabs/Common/RecommandBuyDetectSec"] = typeof(csRecommandBuyDetectSecPopup);
        Player.PrefabBuilders["Project/Detect/Prefabs/Common/RecommandBuyDetectSec"] = root =>
        {
            csRecommandBuyDetectSecPopup popup = root.GetComponent<csRecommandBuyDetectSecPopup>();
            popup.btnHaveApp = Child(root, "btnHaveApp", typeof(UIButton));
            popup.btnNoHaveApp = Child(root, "btnNoHaveApp", typeof(UIButton));
        };
    }

    // The web inquiry page: the e-mail and content inputs show their text on the page's labels; the content's widget sizes to its label.
    private static void WebInquiry(GameObject root)
    {
        csWebInquiry page = root.GetComponent<csWebInquiry>();
        UIInput email = Child(root, "inputEmail", typeof(UIInput)).GetComponent<UIInput>();
        UIInput content = Child(root, "inputContent", typeof(UIInput)).GetComponent<UIInput>();
        Field(page, "_labelEmail", email.label = Child(email.gameObject, "labelEmail", typeof(UILabel)).GetComponent<UILabel>());
        Field(page, "_labelContent", content.label = Child(content.gameObject, "labelContent", typeof(UILabel)).GetComponent<UILabel>());
        Field(page, "_inputContent", content);
        Field(Child(content.gameObject, "contentWidget", typeof(csWebInquiryContentWidget)).GetComponent<csWebInquiryContentWidget>(), "_label", content.label);
    }

    // The page dots (csGridPageController) of a grid centred on one child: a dot per child, the centred one larger.
    private static void PageDots(GameObject root, GameObject grid)
    {
        Component dots = Child(root, "pageDots", typeof(csGridPageController)).GetComponent<csGridPageController>();
        Field(dots, "_grid", grid.GetComponent<UIGrid>());
        Field(dots, "_center", grid.GetComponent<UICenterOnChild>());
        Field(dots, "_temp", Child(dots.gameObject, "dot", typeof(UISprite)));
    }

    private static void Pickers(GameObject root, params string[] wraps)
    {
        foreach (string wrap in wraps) Field(root.GetComponent<csPopupComponentBase>(), wrap, Child(root, wrap.Substring(1), typeof(csEndlessPicker)).GetComponent<csEndlessPicker>());
    }

    // A popup: a panel with a title and a message label, and OK / Yes / No buttons that Init shows as needed.
    private static void Popup(GameObject root)
    {
        csPopup popup = root.GetComponent<csPopup>();
        root.AddComponent<UIPanel>();
        popup.lbTitle = Hidden(Child(root, "lbTitle", typeof(UILabel)));
        popup.lbMessage = Hidden(Child(root, "lbMessage", typeof(UILabel)));
        popup.imgbtnOk = Hidden(new GameObject("imgbtnOk"));
        popup.imgbtnYes = Hidden(new GameObject("imgbtnYes"));
        popup.imgbtnNo = Hidden(new GameObject("imgbtnNo"));
        foreach (GameObject button in new[] { popup.imgbtnOk, popup.imgbtnYes, popup.imgbtnNo }) button.transform.parent = root.transform;
        popup._btnOk = Child(popup.imgbtnOk, "btnOk", typeof(UILabel)).GetComponent<UILabel>();
        popup._btnYes = Child(popup.imgbtnYes, "btnYes", typeof(UILabel)).GetComponent<UILabel>();
        popup._btnNo = Child(popup.imgbtnNo, "btnNo", typeof(UILabel)).GetComponent<UILabel>();
    }

    // The device-transfer popup and page: a panel whose code, password and alert texts are labels.
    private static void MoveDevice(GameObject root)
    {
        csMoveDevicePopup popup = root.GetComponent<csMoveDevicePopup>();
        root.AddComponent<UIPanel>();
        popup.lbAuthCode = Child(root, "lbAuthCode", typeof(UILabel));
        popup.lbAuthPass = Child(root, "lbAuthPass", typeof(UILabel));
        popup.lbAlert = Child(root, "lbAlert", typeof(UILabel));
    }

    // The name popup: a panel, the two name inputs, each showing its text on its label (lbFirstName, lbLastName), the alert.
    private static void RegistNamePopup(GameObject root)
    {
        csRegistNamePopup popup = root.GetComponent<csRegistNamePopup>();
        root.AddComponent<UIPanel>();
        popup.inputFirstName = Child(root, "inputFirstName", typeof(UIInput)).GetComponent<UIInput>();
        popup.inputLastName = Child(root, "inputLastName", typeof(UIInput)).GetComponent<UIInput>();
        popup.lbFirstName = Child(popup.inputFirstName.gameObject, "lbFirstName", typeof(UILabel));
        popup.lbLastName = Child(popup.inputLastName.gameObject, "lbLastName", typeof(UILabel));
        popup.inputFirstName.label = popup.lbFirstName.GetComponent<UILabel>();
        popup.inputLastName.label = popup.lbLastName.GetComponent<UILabel>();
        popup.lbAlert = Child(root, "lbAlert", typeof(UILabel));
    }

    private static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    private static bool Build(string name)
    {
        if (name == "01_Lannelia") { BuildBoot(); return true; }
        if (name == "Login") { BuildLogin(); return true; }
        if (name == "Story" || name == "testStoryBlur" || name == "testStoryBlur2") { BuildStory(); return true; }
        Type[] parts;
        if (!Table.TryGetValue(name, out parts)) return false;
        GameObject root = MainRoot();
        GameObject page = parts[1] == null ? null : Child(root, parts[1].Name.Substring(2), parts[1]);
        for (int i = 2; i < parts.Length; i++) Child(root, parts[i].Name.Substring(2), parts[i]);
        if (parts[0] != null)
        {
            GameObject controller = new GameObject(name);
            SetPage(controller.AddComponent(parts[0]), page);
            Player.Wire(controller);
        }
        Player.Wire(root);
        // The depth test's doubt phase plays outside a story; its characters' SpriteStudio sprites are drawn through
        // UIUnityRenderer, as the story's are.
        if (name != "testDepth2") return true;
        Drop(UnityEngine.Object.FindObjectOfType<csStoryDoubtPhaseController>(), "_story");
        foreach (SsSprite ss in UnityEngine.Object.FindObjectsOfType<SsSprite>()) ss.gameObject.AddComponent<UIUnityRenderer>();
        return true;
    }

    // The boot scene: the GameManager (kept across scenes, with the "Loading" object and the image downloader under it) and
    // the boot controller.
    // The GameManager is not wired: its components take each other in Awake, and its string manager stays empty
    // until loadStrings makes it after the download.
    private static void BuildBoot()
    {
        GameObject gm = new GameObject("GameManager");
        gm.tag = "GameManager";
        gm.AddComponent<csGameManager>();
        gm.AddComponent<csGameInfo>();
        gm.AddComponent<csNetManager>();
        gm.AddComponent<csSoundManager>();
        GameObject loading = new GameObject("Loading");
        loading.tag = "Loading";
        loading.transform.parent = gm.transform;
        GameObject images = new GameObject("ImageDownloader");
        images.tag = "ImageDownloader";
        images.AddComponent<csDownloadManager>().transform.parent = gm.transform;
        MainRoot();
        if (StartScene == null) new GameObject("Lannelia").AddComponent<csLannelia>();
    }

    // The Login scene: its page carries the download controller, which the page starts itself.
    private static void BuildLogin()
    {
        GameObject root = MainRoot();
        // The camera scene's tap effect (the UI page's csTouchEffect): a panel shown where a touch ends (not in the story, whose panel it would cover).
        root.GetComponentInChildren<Camera>().gameObject.AddComponent<csTouchEffect>();
        GameObject page = Child(root, "LoginPage", typeof(csLoginPage));
        csResourcesDownload download = page.AddComponent<csResourcesDownload>();
        download.playAutomatically = false;
        SetPage(download, Child(page, "DownloadPage", typeof(csResourcesDownloadPage)));
        GameObject controller = new GameObject("Login");
        SetPage(controller.AddComponent<csLogin>(), page);
        Player.Wire(root);
    }

    // The story's drawing (csStoryDraw) under root: the balloon's labels inside the part that follows the speaker, each with
    // its typewriter, the first one sized by the balloon; SpriteStudio sprites drawn through UIUnityRenderer.
    private static void Draw(GameObject root)
    {
        csStoryMessageFrame frame = root.GetComponentInChildren<csStoryMessageFrame>();
        Component follow = (Component)Field(frame, "_follow");
        foreach (string n in new[] { "", "01", "02", "Horizon" })
        {
            Component label = (Component)Field(frame, n == "Horizon" ? "_labelHorizonMessage" : "_labelMessage" + n);
            label.transform.SetParent(follow.transform, false);
            Drop(frame, "_typeEffect" + n);
            Field(frame, "_typeEffect" + n, label.gameObject.AddComponent<TypeEffect>());
        }
        Component fixer = (Component)Field(frame, "_spriteFixer");
        Drop(fixer, "_label");
        Field(fixer, "_label", Field(frame, "_labelMessage"));
        foreach (SsSprite ss in root.GetComponentsInChildren<SsSprite>(true)) ss.gameObject.AddComponent<UIUnityRenderer>();
    }

    // The Story scene: the story under the NGUI root, its page the header (which knows the story) with its auto-play
    // button, the BGM manager beside it; the balloon's labels inside the part that follows the speaker, each with its
    // typewriter, the first one sized by the balloon; SpriteStudio sprites drawn through UIUnityRenderer. It holds no
    // loader or ready page for a reload (csStory loads the loader's prefab). The header holds the money menu and takes the
    // thief menu (csStory takes its events), a popup-like panel outside the NGUI root, where it does not stop the story.
    private static void BuildStory()
    {
        GameObject root = MainRoot();
        GameObject controller = Child(root, "Story", typeof(csStory));
        controller.AddComponent<csStoryBgmManager>();
        GameObject page = Child(controller, "StoryUserStatusView", typeof(csStoryUserStatusView));
        page.AddComponent<UIPanel>();
        SetPage(controller.GetComponent<csStory>(), page);
        Field(controller.GetComponent<csStory>(), "_userStatusView", page.GetComponent<csStoryUserStatusView>());
        Child(page, "autoPlayBtn", typeof(csStoryAutoPlayBtn)).AddComponent<UIButton>();
        GameObject thief = new GameObject("StoryMenuThief");
        thief.AddComponent<csStoryMenuThief>();
        thief.AddComponent<UIPanel>();
        Player.Wire(thief);
        Field(page.GetComponent<csStoryUserStatusView>(), "_optionMenu", thief.GetComponent<csStoryMenuThief>());
        Player.Wire(root);
        Drop(controller.GetComponent<csStory>(), "_moneyReload");
        Drop(controller.GetComponent<csStory>(), "_reloadStory");
        Drop(controller.GetComponent<csStory>(), "_optionMenu");
        Draw(root);
        UISprite[] sioris = (UISprite[])Field(page.GetComponentInChildren<csStorySioriMenu>(), "_spriteSioriMenus");
        for (int i = 0; i < sioris.Length; i++) sioris[i].gameObject.AddComponent<UIButton>().name = new[] { "Gold", "Silver", "Paper", "Shop" }[i];
        // Each choice button is the label of its text, hidden until a choice row shows it.
        foreach (UIButton button in (UIButton[])Field(controller.GetComponentInChildren<csSelectObj>(), "_btnSelects"))
            Hidden(button.gameObject).AddComponent<UILabel>();
    }

    // A serialized field of a game component: read (value null) or set.
    private static object Field(object owner, string name, object value = null)
    {
        FieldInfo f = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        if (value == null) return f.GetValue(owner);
        f.SetValue(owner, value);
        return value;
    }

    // A part the wiring gave but the real scene does not hold: taken away before it wakes.
    private static void Drop(object owner, string name)
    {
        GameObject go = ((Component)Field(owner, name)).gameObject;
        go.SetActive(false);
        UnityEngine.Object.Destroy(go);
        owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, null);
    }

    private static GameObject MainRoot()
    {
        GameObject root = new GameObject("MainRoot");
        root.tag = "MainRoot";
        GameObject camera = Child(root, "Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.AddComponent<UICamera>();
        return root;
    }

    private static GameObject Child(GameObject parent, string name, Type component)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.AddComponent(component);
        return go;
    }

    private static void SetPage(Component controller, GameObject page)
    {
        typeof(csSceneBase).GetField("_objectPage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, page);
    }
}

// A prefab's button whose NGUI onClick calls a method of its object: the Host's click (OnClick) calls it.
public class ButtonCall : MonoBehaviour
{
    public string Method;
    void OnClick() { SendMessage(Method); }
}
