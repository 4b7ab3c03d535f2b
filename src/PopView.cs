/*
 * Shows a text tip that hides itself after 60 seconds, and each Show restarts that countdown;
 * mInstance keeps the first PopView that woke.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopView : MonoBehaviour
{

    public Text tip;
    public static PopView mInstance;




    void Awake()
    {
        if (mInstance==null)
        {
            mInstance = GetComponent<PopView>();
        }
    }

    public void Show(string tip)
    {
        // Stopping the coroutine by name matches the string-started one, so an earlier countdown
        // cannot hide a newer tip.
        StopCoroutine("Ie");
        this.gameObject.SetActive(true);
        mInstance.tip.text = "\n" + tip + "\n";
        StartCoroutine("Ie");
    }

    public void Hide()
    {
        if (mInstance==null)
        {
            return;
        }

        this.gameObject.SetActive(false);
        StopCoroutine("Ie");
    }

    IEnumerator Ie()
    {
        yield return new WaitForSeconds(60f);
        Hide();
    }
}
