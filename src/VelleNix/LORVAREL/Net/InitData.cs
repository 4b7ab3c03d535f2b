/*
 * Serializable struct that carries a single content string, set through its constructor.
 */
using System;

namespace VelleNix.LORVAREL.Net
{
    [Serializable]
    public struct InitData
    {
        public string content;

        public InitData(string content)
        {
            this.content = content;
        }
    }
}
