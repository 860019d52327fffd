/*
 * Holds two version strings plus a Visit and a Patient, using the same types Order uses.
 */
namespace GALVOTIX.Communication
{
    public class Data
    {
        public string GALVOTIXVersion { get; set; }
        public string ISGOMVersion { get; set; }
        public Visit Visit { get; set; }
        public Patient Patient { get; set; }
    }
}
