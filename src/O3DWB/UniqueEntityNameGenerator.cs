using System.Collections.Generic;

namespace O3DWB
{
    public static class UniqueEntityNameGenerator
    {
        /// <summary>
        /// Returns the desired name unchanged if it is free; otherwise appends the first unused
        /// number.
        /// </summary>
        public static string GenerateUniqueName(string desiredEntityName, List<string> existingEntityNames)
        {
            string generatedName = desiredEntityName;
            
            int iterator = 0;
            // assuming that there won't be more existing nodes than greatest integer type
            while (existingEntityNames.Contains(generatedName))
            {
                // Suffixes start at 0: with "Box" taken the result is "Box0", then "Box1".
                generatedName = desiredEntityName + iterator;
                ++iterator;
            }
            
            return generatedName;
        }
    }
}
