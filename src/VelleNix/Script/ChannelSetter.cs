/*
 * At Awake, enables or disables listed components and game objects for each distribution channel.
 * Each entry's items are switched on when GameController's current channel is in its types and off
 * otherwise. An item listed in several entries keeps the setting from the last one.
 */
using System.Linq;
using UnityEngine;

namespace VelleNix.Script
{
    public class ChannelSetter : MonoBehaviour
    {
        [System.Serializable]
        public struct ChannelInfo
        {
            public ChannelType[] types;
            public Behaviour[] coms;
            public GameObject[] gos;
        }

        [SerializeField]private ChannelInfo[] channelInfos;

        private void Awake()
        {
            foreach (var ci in channelInfos)
            {
                bool isTarget = ci.types.Contains(GameController._instance.channelType);
                
                foreach (var com in ci.coms)
                {
                    com.enabled = isTarget;
                }

                foreach (var go in ci.gos)
                {
                    go.SetActive(isTarget);
                }
            }
        }
    }

}
