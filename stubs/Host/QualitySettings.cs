// Stand-in for Unity's QualitySettings: Unity's six default quality levels and the current one (Ultra to start, printed
// when set).
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int level = 5;

        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            if (index >= 0 && index < names.Length)
            {
                level = index;
                // Unity itself logs nothing here.
                Debug.Log("Quality: " + names[index]);
            }
        }
    }
}
