/*
 * Wraps the array of chapter entries as one serialisable configuration value.
 */
using LitJson;

namespace VelleNix.LORVAREL
{
    [System.Serializable]
    public struct DynamicConfig
    {
        public ChapterData[] chapters;
    }
}
