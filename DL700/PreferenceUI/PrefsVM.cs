/*
 * Base for preference view models that load and save settings and raise change notifications.
 */
namespace LORRIRIA.PreferenceUI
{
    public abstract class PrefsVM : MTCommon.NotifyPropertyChangedBase
    {
        public abstract void SaveChanges();
        public abstract void LoadSettings();
    }
}
