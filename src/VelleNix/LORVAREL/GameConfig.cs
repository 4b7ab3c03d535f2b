/*
 * Holds per-chapter cartoon sprites and camera speeds in a ScriptableObject asset created from the
 * Configs menu, along with shared references to a magnifier effect player and a language cache.
 */
using VelleNix.LORVAREL.Components;
using UnityEngine;

namespace VelleNix.LORVAREL
{
    [System.Serializable]
    public class ChapterData
    {
        public Sprite[] cartoons;
        [HideInInspector]public float cameraMoveSpeed;
        [HideInInspector]public float cameraScaleSpeed;
    }

    [CreateAssetMenu(fileName = "GameConfig", menuName = "Configs/GameConfig", order = 0)]
    public class GameConfig: ScriptableObject
    {

        public ChapterData[] chapterDatas;
        
        public SpriteFramePlayer magnifierEffect;

        public LanguageCache languageCache;

        public Sprite[] GetCartoons(int chapterId)
        {
            // Chapter ids are 1-based: id 1 reads chapterDatas[0]. An id of 0 or one past the
            // array length throws.
            return chapterDatas[chapterId-1].cartoons;
        }

        public ChapterData GetChapterData(int chapterId)
        {
            return chapterDatas[chapterId - 1];
        }
    }
}
