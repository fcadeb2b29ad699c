/*
 * Lazy single access point for the platform feature provider. The first read of Current calls
 * LoadCurrentProvider, which creates an EditorPlatformFeatureProvider, and later reads return that
 * same object.
 */
using Assets.PlatformFeatures.EditorPhoneFeatures;
using Assets.PlatformFeatures.Interfaces;
using Assets.PlatformFeatures.WindowsPhoneFeatures;


namespace Assets.PlatformFeatures
{
    public class PlatformFeatureManager
    {
        private static IPlatformFeatureProvider m_Current;

        public static IPlatformFeatureProvider Current
        {
            get
            {
                if (m_Current == null)
                {
                    LoadCurrentProvider();
                }
                return m_Current;
            }
        }

        private static void LoadCurrentProvider()
        {
            m_Current = new EditorPlatformFeatureProvider();
        }
    }
}
