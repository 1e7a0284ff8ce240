/*
 * A success flag and error message shared by results, a per-part result that pairs a fetched part
 * with its identifier, and that identifier with choice and source fields added.
 */
namespace PartSource.Interface.Data
{
    public class PartChoiceIdentifier : PartIdentifier
    {
        public string PartChoiceGuid { get; set; }

        public int PartChoiceType { get; set; }

        public string PartSourceGuid { get; set; }
    }

    public class PartItemResult : ResultBase
    {
        public PartChoiceIdentifier Identifier { get; set; }

        public PartItem Result { get; set; }
    }
        
    public abstract class ResultBase
    {
        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }
    }
}
