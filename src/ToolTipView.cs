using VelleNix.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal confirmation dialog with only one instance at a time. Show builds it from the prefab under
/// a parent (the "Canvas" object by default), and UIManage picks which buttons appear for the given
/// ConfirmStyle. Confirm invokes the static confim delegate and then closes the dialog; close only
/// closes it. Hide destroys the object, and OnDestroy clears the instance so the next Show can
/// build a new one.
/// </summary>
public class ToolTipView : MonoBehaviour
{
    public static ToolTipView mInstance;
    public Button closeBtn;
    public Button confirmBtn;
    public Button cancelBtn;
    public Text titleText;
    public Text contentText;
    public delegate void Confirm();

    public static Confirm confim;

    private void Start()
    {
        confirmBtn.onClick.AddListener(GoOn);
        closeBtn.onClick.AddListener(Close);
    }

    void GoOn()
    {
        // Throws if confim has no subscriber; SettingView adds OnConfim here.
        confim();
        Hide();
    }

    void Close()
    {
        Hide();
    }

    private void Update()
    {
    }

    public static void Show(ConfirmStyle style, string title, string content, bool displayCloseBtn = true, Transform parent = null)
    {
        if (mInstance != null)
        {
            // A second Show while a dialog is open is ignored, including its title and content.
            return;
        }

        if (parent == null)
        {
            parent = GameObject.Find("Canvas").transform;
        }
        var go = (GameObject)Instantiate(Resources.Load("prefab/ToolTipView"), parent, true);
        go.name = "ToolTipView";
        // The dialog is scaled to 1.5 on X and Y.
        go.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        go.transform.localPosition = Vector3.zero;
        UnityTools.SetWidget(go.GetComponent<RectTransform>(), 0f, 0f, 0f, 0f);
        mInstance = go.GetComponent<ToolTipView>();
        mInstance.UIManage(style, title, content, displayCloseBtn);
    }

    /// <summary>
    /// 根据不同情况关闭确认框上确认和取消按钮
    /// </summary>
    private void UIManage(ConfirmStyle style, string title, string content, bool displayCloseBtn = true)
    {
        if (style == ConfirmStyle.OneButton)
        {
            cancelBtn.gameObject.SetActive(false);
            var tf = confirmBtn.transform;
            // Centres the lone confirm button horizontally and keeps its height.
            tf.localPosition = new Vector3(0, tf.localPosition.y, 0);
            
        }
        else if (style == ConfirmStyle.TwoButtons)
        {
            cancelBtn.onClick.AddListener(Hide);
        }
        else
        {
            // Any other style, such as noneButton for the credits, hides both buttons, leaving
            // only the close button.
            confirmBtn.gameObject.SetActive(false);
            cancelBtn.gameObject.SetActive(false);
        }

        titleText.text = title;
        contentText.text = content;
        if (!displayCloseBtn)
        {
            closeBtn.gameObject.SetActive(false);
        }
    }

    public static void Hide()
    {
        if (mInstance == null)
        {
            return;
        }
        Destroy(mInstance.gameObject);
    }

    void OnDestroy()
    {
        titleText = null;
        contentText = null;
        cancelBtn = null;
        confirmBtn = null;
        // Clearing the static instance is what lets Show create a new dialog later.
        mInstance = null;
    }
}
