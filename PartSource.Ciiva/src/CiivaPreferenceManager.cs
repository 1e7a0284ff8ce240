/*
 * Stores Ciiva preferences as JSON text through a preference repository. Reading deserializes the
 * stored text as CiivaPreference, or returns the default preference when the stored text is null
 * or empty. Saving serializes the object's runtime type and hands the text to the repository.
 */
using Newtonsoft.Json;
using PartSource.Interface.Preference;

namespace PartSource.Ciiva
{
    public class CiivaPreferenceManager : IPartSourcePreferenceManager    
    {
        readonly IPreferenceRepository preferenceRepository;

        public CiivaPreferenceManager(IPreferenceRepository preferenceRepository)
        {            
            this.preferenceRepository = preferenceRepository;
        }

        public PartSourcePreference GetPreferences()
        {
            string preferenceValue = preferenceRepository.LoadSettings();
            if (!string.IsNullOrEmpty(preferenceValue))
            {                
                return JsonConvert.DeserializeObject<CiivaPreference>(preferenceValue);
            }
            return CiivaPreference.GetDefaultPreference();
        }

        public void SavePreference(PartSourcePreference preference) 
        {
            string json = JsonConvert.SerializeObject(preference);
            preferenceRepository.SaveSettings(json);            
        }
    }
}
