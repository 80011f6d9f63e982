/*
 * Character sound set that appends ten fixed-key items (footsteps, jump, landing, water and
 * swimming sounds) to whatever items are listed in the inspector.
 */
using FPS.Audio;
using UnityEngine;

namespace FPS.Character
{
    public class FPSCharacterAudioClipCollection : AudioClipCollection
    {
        [Space]
        public SurfaceType m_SurfaceType;

        public AudioClipCollectionItem m_ItemFootsteps = new AudioClipCollectionItem("footsteps");
        public AudioClipCollectionItem m_ItemJump = new AudioClipCollectionItem("jump");
        public AudioClipCollectionItem m_ItemLand = new AudioClipCollectionItem("land");
        public AudioClipCollectionItem m_ItemLandPain = new AudioClipCollectionItem("land_pain");
        public AudioClipCollectionItem m_ItemWaterIn = new AudioClipCollectionItem("water_in");
        public AudioClipCollectionItem m_ItemWaterOut = new AudioClipCollectionItem("water_out");
        public AudioClipCollectionItem m_ItemWaterDown = new AudioClipCollectionItem("water_down");
        public AudioClipCollectionItem m_ItemWaterUp = new AudioClipCollectionItem("water_up");
        public AudioClipCollectionItem m_ItemSwimming = new AudioClipCollectionItem("swimming");
        public AudioClipCollectionItem m_ItemDiving = new AudioClipCollectionItem("diving");

        /// <summary>
        /// base.Awake has already built the dictionary from the inspector list, so the items
        /// appended here cannot be found by key until the RebuildDictionary at the end. Because the
        /// first item per key wins, an inspector item keyed "jump" would shadow m_ItemJump and log
        /// a duplicate warning.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            AddItem(m_ItemFootsteps);
            AddItem(m_ItemJump);
            AddItem(m_ItemLand);
            AddItem(m_ItemLandPain);
            AddItem(m_ItemWaterIn);
            AddItem(m_ItemWaterOut);
            AddItem(m_ItemWaterDown);
            AddItem(m_ItemWaterUp);
            AddItem(m_ItemSwimming);
            AddItem(m_ItemDiving);
            RebuildDictionary();
        }
    }
}
