/*
 * Shows a localized usage-agreement prompt with yes, no and link buttons, all routed to ClickObj.
 * Yes stores acceptance for the current openId, destroys the prompt and shows the recommend UI. No
 * hides the prompt and shows a message box whose first callback quits the application and whose
 * second shows the prompt again. The link opens a configured address or a built-in fallback.
 * OpenFuWuTiaoKuanQuestDialog creates a positioned root under a given object and instantiates the
 * prompt prefab there from Resources.
 */
using UnityEngine;
using Msdk;

public class FuWuTiaoKuanQuestLogic : MonoBehaviour
{

    public GameObject G_BtnYes;

    public GameObject G_BtnNo;

    public GameObject G_ClickURL;


    public UILabel G_Content;

    public UILabel G_LabelTitle;

    void Awake()
    {
        G_LabelTitle.text = TMUITool.GetStringByLocalization("STR_TENCENT_USE_PRO_TITLE");
        G_Content.text = TMUITool.GetStringByLocalization("STR_TENCENT_USE_PRO_CONTENT");
    }

    // Use this for initialization
    void Start()
    {
        if (G_BtnYes != null)
        {
            // The three buttons share one handler; ClickObj compares the clicked object to each
            // field to pick the branch.
            UIEventListener.Get(G_BtnYes).onClick = ClickObj;
        }

        if (G_BtnNo != null)
        {
            UIEventListener.Get(G_BtnNo).onClick = ClickObj;
        }

        if (G_ClickURL != null)
        {
            UIEventListener.Get(G_ClickURL).onClick = ClickObj;
        }
    }

    void ClickObj(GameObject obj)
    {
        if (obj == G_BtnYes)
        {
            // The key includes the openId, so acceptance is stored per account rather than per
            // device.
            PlayerPrefs.SetInt(string.Format("{0}_GameLoginAgreement2", WGPlatformUnity.openId), 1);
            Destroy(this.gameObject);
            AldaRix.GameEngine.LoginLogic.ShowHuiGuiZhuanShuRecommendUI(true);
        }
        else if (obj == G_BtnNo)
        {
            // Only deactivated, not destroyed, so the second message box callback can show the
            // prompt again.
            gameObject.SetActive(false);
            var msgBoxStyle = new MsgBoxUILogic.MsgBoxStyle();
            msgBoxStyle.IsShowCloseBtn = false;
            MsgBoxUILogic msgBox = null;

            msgBox = TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_TENCENT_USE_PRO_REFUSE"), (s2) =>
            {
                Debug.Log("Call Application Quit  " + new System.Diagnostics.StackTrace().ToString());
                Application.Quit();

            }, (s3) =>
            {
                gameObject.SetActive(true);

            }, msgBoxStyle, string.Empty, string.Empty, true, -1, null, null, true);

            // The Close button is activated explicitly after creation, although the style passed
            // in set IsShowCloseBtn to false.
            var closeBtn = msgBox.GetButton("Close");
            closeBtn.gameObject.SetActive(true);
            msgBox.SetParam(new[] { -1, 0 });
        }
        else if (obj == G_ClickURL)
        {
            //跳转到相应的网址
            string url = "http://game.qq.com/contract.shtml";
            // The "XuKeXieYiURL" system parameter is used when it is non-empty; otherwise the
            // hard-coded address is opened.
            WGPlatform.Instance.WGOpenUrl(!string.IsNullOrEmpty(ConfigSystemParam.GetSystemParamByName("XuKeXieYiURL", true))
                ? ConfigSystemParam.GetSystemParamByName("XuKeXieYiURL", true) : url);
        }
    }

    public static void OpenFuWuTiaoKuanQuestDialog(GameObject FuWuTiaoKuanRootObj)
    {
        // The new root copies the parent's layer and gets unit scale and no rotation, so the
        // prefab added below keeps its own layout at the fixed offset.
        GameObject RootObj = new GameObject();
        RootObj.name = "QuestDialogRoot";
        RootObj.transform.parent = FuWuTiaoKuanRootObj.transform;
        RootObj.transform.localPosition = new Vector3(192, 258, 0);
        RootObj.transform.localScale = Vector3.one;
        RootObj.transform.localRotation = Quaternion.identity;
        RootObj.layer = FuWuTiaoKuanRootObj.layer;

        GameObject mw = (GameObject)Resources.Load(UIConst.UI_FUWUTIAOKUAN_QUEST_PATH);
        // AddChild instantiates the loaded prefab as a child of the new root.
        GameObject tw = NGUITools.AddChild(RootObj, mw);
    }

}
