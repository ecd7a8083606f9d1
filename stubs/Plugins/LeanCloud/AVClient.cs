// Stands in for LeanCloud's AVClient: only its configuration's region enum is used (by AVParams).
namespace LeanCloud
{
    public static class AVClient
    {
        public struct Configuration
        {
            public enum AVRegion
            {
                Public_East_China
            }
        }
    }
}
