/*
 * Loads and saves all settings as one string value.
 */
namespace PartSource.Interface.Preference
{
    public interface IPreferenceRepository
    {
        string LoadSettings();
        void SaveSettings(string settings);
    }
}
