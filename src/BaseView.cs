/*
 * Base for closable pop-up views: Awake hides the hidesInAudit objects when the channel has the
 * Audit flag, and Start wires closeBtn to destroy the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseView : MonoBehaviour
{
    public Button closeBtn;
    
    //在审核渠道要隐藏的节点
    [SerializeField] private GameObject[] hidesInAudit;

    protected void Awake()
    {
        if (GameController._instance.channelType.HasFlag(ChannelType.Audit))
        {
            foreach (var obj in hidesInAudit)
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Subclasses that declare their own Start must call base.Start, or closeBtn stays unwired.
    /// </summary>
    protected void Start()
    {
        if (closeBtn)
        {
            closeBtn.onClick.AddListener(Close);
        }
        
    }

    void Update()
    {
    }
   
    void Close()
    {
        Destroy(gameObject);
        Debug.Log("close");
    }
}
