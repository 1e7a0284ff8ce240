/*
 * Empty base type for the preference objects the manager gets and saves.
 */
namespace PartSource.Interface.Preference
{
    public abstract class PartSourcePreference
    {
    }
}
