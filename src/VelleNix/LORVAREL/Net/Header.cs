/*
 * Immutable key/value pair that ServerManager.Post sets on a request as one HTTP header.
 */
namespace VelleNix.LORVAREL.Net
{
    public readonly struct Header
    {
        public readonly string key;
        public readonly string value;

        public Header(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
