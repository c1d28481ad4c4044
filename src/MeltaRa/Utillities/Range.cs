/*
 * Serializable float interval whose containment test includes both Min and Max.
 */
namespace MeltaRa.Utillities
{
    [System.Serializable]
    public class Range
    {
        public float Min;
        public float Max;

        public Range()
        {
        }

        public bool WithinRange(float value)
        {
            // If Min is above Max, no value matches.
            return Min <= value && Max >= value;
        }
    }

}
