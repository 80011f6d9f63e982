/*
 * Carries no data: an asset of this type tags a collection through its object name, which is
 * compared with these constants.
 */
using UnityEngine;

namespace QUARILOR.AssetsManager
{
    [CreateAssetMenu(fileName = "AssetCollectionAssetType", menuName = "QUARILOR/Asset Manager/Asset Collection Asset Type", order = 0)]
    public class AssetCollectionAssetType : ScriptableObject
    {
        public const string TYPESTR_GAME_OBJECT = "GameObject";
        public const string TYPESTR_AUDIO_CLIP = "AudioClip";
    }
}
