/*
 * Plain data holders. GameData keeps a level and a found-target count. Achievement pairs an
 * achievement id with its display name, description and achieved flag.
 */
namespace VelleNix.Script.Steam
{
    public class GameData
    {
        public int level;
        public int findedTargetCount;
    }
    public class Achievement
    {
        public AchievementType m_eAchievementID; //与Steam成就名称id一致
        public string m_strName; //成就显示名称
        public string m_strDescription; //成就描述

        public bool m_bAchieved; // true = already achieved

        // constructor
        public Achievement(AchievementType achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            // Every newly constructed achievement starts unachieved.
            m_bAchieved = false;
        }
    }
}
