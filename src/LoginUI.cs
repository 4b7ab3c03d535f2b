/*
 * Wires the title screen's start, quit and settings buttons; start loads scene 1 and settings
 * opens the SettingView.
 */
using VelleNix.Controller;
using UnityEngine;
using UnityEngine.UI;

public class LoginUI : MonoBehaviour {
    public Button startGameBtn, quitGameBtn, settingBtn;
    public GameObject infoPanel;
    public GameObject ageImage;
    /// <summary>
    /// Static, so it survives scene reloads: the info panel appears only on the first Start in
    /// Restrict mode.
    /// </summary>
    private static bool isOpened;
    // Use this for initialization
    void Start() {
        startGameBtn.onClick.AddListener(StartGame);
        quitGameBtn.onClick.AddListener(QuitGame);
        settingBtn.onClick.AddListener(Setting);
        infoPanel.SetActive(GameDataManager.Restrict && !isOpened);
        ageImage.SetActive(GameDataManager.Restrict);
        isOpened = true;
    }

    // Update is called once per frame
    void Update() {
    }

    void StartGame() {
        SceneController._instance.ChangeScene(1);
    }

    void QuitGame() {
        Application.Quit();
    }

    void Setting() {
        ViewManager._instance.Show("SettingView", null);
    }
    void Collect() {
    }

}
