/*
 * Drives the end-of-chapter screen. It selects the alternate layout for chapter 10, and on Next it
 * either loads the following chapter's scene or, after the pack's last chapter, hides this view
 * and shows the postcard view.
 */
using UnityEngine;

namespace VelleNix.LORVAREL.View
{
    public class CompleteView : MonoBehaviour
    {
        [SerializeField] private Components.AlterGameObject alterGameObject;

        public void Awake()
        {
            alterGameObject.Index = (GameController.ChapterId() == 10) ? 1:0;
        }

        public void OnClickNext()
        {
            int endChap = 10;
            // The final chapter depends on the pack type: 3 or 4 for the shorter packs and 10
            // otherwise.
            if (GameController._instance.packType == PackType.First3)
                endChap = 3;
            else if(GameController._instance.packType == PackType.First4)
                endChap = 4;

            if (GameController.ChapterId() < endChap)
            {
                //下一个场景
                SceneController._instance.ChangeScene(GameController.ChapterId() + 2);
            }
            else
            {
                ViewManager._instance.Hide("CompleteView");
                ViewManager._instance.Show("PostCardView",null);
            }
        }
    }
}
