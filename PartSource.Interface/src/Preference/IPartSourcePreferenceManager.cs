/*
 * Gets and saves the part source preferences as one object.
 */
namespace PartSource.Interface.Preference
{
    public interface IPartSourcePreferenceManager
    {
        PartSourcePreference GetPreferences();
        void SavePreference(PartSourcePreference preference);
    }
}
