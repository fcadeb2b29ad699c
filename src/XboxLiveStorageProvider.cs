/*
 * Declares a storage provider class with no members beyond an empty constructor.
 */
namespace Assets
{
    public class XboxLiveStorageProvider
    {
        public XboxLiveStorageProvider()
        {
        }
    }
}
