/*
 * Turns pickup events into localized log lines. Each handler looks up text keys through
 * TextManagerGS, joins them with the amount picked up and writes the result with GameLog.Log. The
 * error code sent with each event picks between the success message and a refusal message.
 * Handlers are attached in OnEnable and detached in OnDisable, so the static events neither call a
 * disabled logger nor keep a destroyed one alive.
 */
using UnityEngine;
using QUARILOR.TextManager;
using FPS.Events;

namespace FPS.Log
{
    public class GameLogEventHandler : MonoBehaviour
    {
        static string m_PlaceholderChar = "#";
        static string PICKUP_HEALTH_PREFIX = "pup_health_";
        static string PICKUP_ARMOR_PREFIX = "pup_armor_";
        static string PICKUP_WEAPON_PREFIX = "pup_weapon_";
        static string PICKUP_AMMO_PREFIX = "pup_ammo_";
        static string PICKUP_KEY_PREFIX = "pup_key_";
        static string PICKUP_POWERUP_PREFIX = "pup_pow_";
        static string PICKUP_ITEM_PREFIX = "pup_item_";

        // string PUP_<PickupType>_<SubType>



        void Awake()
        {
        }

        private void OnEnable()
        {
            EventManager.PickupEvents.HealthPickupEvent += PickupEvents_HealthPickupEvent;
            EventManager.PickupEvents.ArmorPickupEvent += PickupEvents_ArmorPickupEvent;
            EventManager.PickupEvents.WeaponPickupEvent += PickupEvents_WeaponPickupEvent;
            EventManager.PickupEvents.AmmoPickupEvent += PickupEvents_AmmoPickupEvent;
            EventManager.PickupEvents.ItemPickupEvent += PickupEvents_ItemPickupEvent;
        }

        private void OnDisable()
        {
            EventManager.PickupEvents.HealthPickupEvent -= PickupEvents_HealthPickupEvent;
            EventManager.PickupEvents.ArmorPickupEvent -= PickupEvents_ArmorPickupEvent;
            EventManager.PickupEvents.WeaponPickupEvent -= PickupEvents_WeaponPickupEvent;
            EventManager.PickupEvents.AmmoPickupEvent -= PickupEvents_AmmoPickupEvent;
            EventManager.PickupEvents.ItemPickupEvent -= PickupEvents_ItemPickupEvent;
        }

        string textStr = string.Empty;
        string text = "";

        private void PickupEvents_HealthPickupEvent(HealthPickupData data, int error)
        {
            // Example: a HealthPickupType asset named Small with Value 25 gives the key
            // PUP_Health_Small, and the line is that text followed by " / +25 " and the text for
            // the key Health. Codes other than 0 and 1 log nothing.
            switch (error)
            {
                case 0:
                    GameLog.Log(TextManagerGS.Get("PUP_Health_" + data.HealthPickupType.name) + " / +" + data.Value + " " + TextManagerGS.Get("Health"));
                    break;

                case 1:
                    GameLog.Log(TextManagerGS.Get("Health_Max"));
                    break;
            }
        }

        private void PickupEvents_ArmorPickupEvent(ArmorPickupData data, int error)
        {
            switch (error)
            {
                case 0:
                    GameLog.Log(TextManagerGS.Get("PUP_Armor_" + data.ArmorPickupType.name) + " / +" + data.Value + " " + TextManagerGS.Get("Armor"));
                    break;

                case 1:
                    GameLog.Log(TextManagerGS.Get("Armor_Max"));
                    break;
            }
        }

        private void PickupEvents_WeaponPickupEvent(WeaponPickupData data, int error = 0)
        {
            // Both codes log the same weapon-type text, built from the key WeaponType_ plus the
            // type asset's name.
            switch (error)
            {
                case 0:
                    GameLog.Log(TextManagerGS.Get("WeaponType_" + data.WeaponType.name));
                    break;

                case 1:
                    GameLog.Log(TextManagerGS.Get("WeaponType_" + data.WeaponType.name));
                    break;
            }
        }

        private void PickupEvents_AmmoPickupEvent(AmmoPickupType type, AmmoPickupData data, int error = 0)
        {
            switch (error)
            {
                case 0:
                    // Combines two lookups, the ammo pickup's kind from its own type argument and
                    // the ammo type from the data, then appends the amount added, for example " /
                    // +30".
                    GameLog.Log(TextManagerGS.Get("PUP_Ammo_" + type.name) + " " + TextManagerGS.Get("AmmoType_" + data.AmmoType.name) + " / +" + data.AmmoValue);
                    break;

                case 1:
                    GameLog.Log(TextManagerGS.Get("Max_Ammo"));
                    break;
            }
        }

        private void PickupEvents_ItemPickupEvent(ItemPickupData data, int error = 0)
        {
            // Any non-zero code is silent for items; there is no refusal message.
            if (error != 0) return;

            GameLog.Log(TextManagerGS.Get("PUP_Item_" + data.ItemType.name));
        }
    }
}
