/*
 * Shows a short text notice on the "Canvas" object that destroys itself after one second. The
 * static instance reads as null once it is destroyed, so the next call builds a new one from the
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTipView : MonoBehaviour
{
    public Text tip;
    static ShowTipView mInstance;
    // Use this for initialization
    private void Start()
    {
        Destroy(gameObject, 1);
    }

    public static void Show(string tip)
    {
        if (mInstance != null)
        {
            mInstance.gameObject.SetActive(true);
            mInstance.tip.text = tip;
        }
        else
        {
            var go = Instantiate(Resources.Load("prefab/ShowTipView")) as GameObject;
            go.name = "ShowTipView";
            go.transform.parent = GameObject.Find("Canvas").transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            mInstance = go.GetComponent<ShowTipView>();
            mInstance.tip.text = tip;
            // Start schedules the same one-second destroy as well.
            Destroy(mInstance.gameObject, 1);
        }
    }
}
