/*
 * Serializable record that pairs one text key with its English and Spanish strings, so the three
 * values can be stored and loaded together as a single row.
 */
using System;

namespace GoogleSheetsForUnity
{
    [Serializable]
    public class Localization
    {
        //=========================================================================
        // VARIABLES
        //=========================================================================
        public string key;

        public string english;
        public string spanish;
    }
}
