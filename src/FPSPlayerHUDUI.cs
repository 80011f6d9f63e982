/*
 * Refreshes the player HUD every frame: crosshair size, health and armor numbers and colors, ammo
 * count, weapon heat fill and the list of held items. Awake caches singletons, which OnEnable then
 * uses to subscribe to damage-taken, weapon-selected, weapon-fired and map-end events. OnDisable
 * drops those subscriptions. Selecting a weapon stores it with its ammo pool and swaps the
 * crosshair. Firing bumps a scaler that Update eases back to 1, giving the crosshair a short kick.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using FPS;
using FPS.Events;

/// <summary>
/// FPSPlayerHUDUI - Player's HUD.
/// </summary>
public class FPSPlayerHUDUI : MonoBehaviour
{
    #region === INSPECTOR ===

    /// <summary>
    /// Base crosshair edge length, set to 50 times the crosshair data's Size.
    /// </summary>
    private float m_CrosshairSize = 50.0f;

    /// <summary>
    /// Crosshair scale.
    /// </summary>
    [SerializeField, Range(0.2f, 2.0f)]
    private float m_CrosshairScale = 1.0f;

    /// <summary>
    /// Shot scaler: set to 1.5 on fire and eased back toward 1 in Update.
    /// </summary>
    private float m_CrosshairScaler = 1.0f;

    /// <summary>
    /// FPS Controller.
    /// </summary>
    private FPSCharacterController m_FPSController;

    /// <summary>
    /// FPS Player Controller.
    /// </summary>
    private FPSPlayerController m_FPSPlayerController;

    /// <summary>
    /// FPS Weapon Controller.
    /// </summary>
    private WeaponController m_WeaponController;

    [Header("Crosshair")]
    [Space]
    [SerializeField]
    private RectTransform m_CrosshairRect;
    [SerializeField]
    private Image m_CrosshairImage;
    [SerializeField]
    private CrosshairData m_DefaultCrosshair;

    [Title("Health")]
    [SerializeField]
    private Text m_HealthText;
    [SerializeField]
    private Image m_HealthImage;

    [Title("Armor")]
    [SerializeField]
    private Text m_ArmorText;
    [SerializeField]
    private Image m_ArmorImage;

    [Title("Ammo")]
    [SerializeField]
    private Text m_AmmoText;
    [SerializeField]
    private Image m_AmmoImage;

    [Title("meh")]
    public Text m_InfoText;
    public Text m_O2;
    public Text m_O2Value;
    /// <summary>
    /// Fill follows the active weapon's heat and is forced to 0 while there is no weapon or ammo
    /// pool.
    /// </summary>
    public Image m_WeaponHeat;

    /// <summary>
    /// Map information.
    /// </summary>
    [SerializeField]
    private Text m_MapInfo;

    /// <summary>
    /// Items information.
    /// </summary>
    [SerializeField]
    private Text m_ItemsText;

    #endregion

    #region === PRIVATE ===

    /// <summary>
    /// Cache player controller.
    /// </summary>
    private FPSPlayerController m_PlayerController;

    /// <summary>
    /// Active weapon.
    /// </summary>
    private Weapon m_ActiveWeapon;

    /// <summary>
    /// Active ammo pool.
    /// </summary>
    private AmmoPool m_ActiveAmmoPool;

    /// <summary>
    /// Applies the default crosshair data.
    /// </summary>
    private void SetCrosshair()
    {
        SetCrosshair(m_DefaultCrosshair);
    }

    /// <summary>
    /// Size is limited to 0.2–2 on the data asset, so the base edge length ranges from 10 to 100.
    /// </summary>
    private void SetCrosshair(CrosshairData data)
    {
        m_CrosshairImage.sprite = data.Sprite;
        // Update applies the size every frame, with the scale and the shot scaler.
        m_CrosshairSize = 50f * data.Size;
    }

    #endregion

    #region === UNITY ===

    /// <summary>
    /// Both player-controller fields hold the same singleton. One is used for subscriptions and the
    /// other in Update.
    /// </summary>
    private void Awake()
    {
        m_FPSController = Singleton<FPSCharacterController>.Instance;
        m_FPSPlayerController = Singleton<FPSPlayerController>.Instance;
        m_PlayerController = Singleton<FPSPlayerController>.Instance;
        m_WeaponController = Singleton<WeaponController>.Instance;
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        m_FPSPlayerController.FightLogic.DamageTakenEvent += M_FightLogic_DamageTakenEvent;
        EventManager.WeaponEvents.PlayerWeaponSelected += WeaponEvents_PlayerWeaponSelected;
        EventManager.WeaponEvents.PlayerWeaponFiredEvent += WeaponEvents_PlayerWeaponFiredEvent;
        EventManager.GameEvents.EndMapEvent += GameEvents_EndMapEvent;
    }

    private void OnDisable()
    {
        m_FPSPlayerController.FightLogic.DamageTakenEvent -= M_FightLogic_DamageTakenEvent;
        EventManager.WeaponEvents.PlayerWeaponSelected -= WeaponEvents_PlayerWeaponSelected;
        EventManager.WeaponEvents.PlayerWeaponFiredEvent -= WeaponEvents_PlayerWeaponFiredEvent;
        EventManager.GameEvents.EndMapEvent -= GameEvents_EndMapEvent;
    }

    /// <summary>
    /// Update shows ammo and heat only while both this weapon and the pool fetched here are
    /// non-null.
    /// </summary>
    private void WeaponEvents_PlayerWeaponSelected(Weapon weapon)
    {
        m_ActiveWeapon = weapon;
        FPSControllers.WeaponController.GetAmmoPool(weapon.Data.AmmoType, out m_ActiveAmmoPool);

        // take me to crosshair
        SetCrosshair(weapon.Data.Crosshair ?? m_DefaultCrosshair);
    }

    private void WeaponEvents_PlayerWeaponFiredEvent(Weapon weapon)
    {
        m_CrosshairScaler = 1.5f;
    }

    /// <summary>
    /// The map end screen's figures: secrets, kills and items found, in percent.
    /// </summary>
    private void GameEvents_EndMapEvent()
    {
        MapController map = FPSControllers.MapController;
        m_MapInfo.text = $"{map.SecretsEnd}%\n{map.KillsEnd}%\n{map.ItemsEnd}%";
    }

    private void M_FightLogic_DamageTakenEvent(DamageInfo damageInfo)
    {
    }

    #endregion

    #region === QUARILOR ===

    #endregion

    #region === FUNCTIONS ===

    #endregion

    // Unsorted genearl feels.
    private void Update()
    {
        // Eases out the excess above 1 by a factor of (1 - 5·dt) per frame. At 60 fps that is
        // about 0.917 per frame, so the kick halves in roughly 8 frames, or 0.13 s.
        m_CrosshairScaler = Mathf.Lerp(m_CrosshairScaler, 1.0f, 5f * Time.deltaTime);
        // For example, with Size 1 and scale 1, the crosshair edge is 75 just after a shot and
        // settles back to 50.
        m_CrosshairRect.sizeDelta = Vector2.one * m_CrosshairSize * m_CrosshairScale * m_CrosshairScaler;

        float health = m_PlayerController.FightLogic.Health;
        m_HealthText.text = Mathf.Floor(health).ToString();
        // Colors by threshold: 25 or less is red, 50 or less yellow, 100 or less white, and above
        // 100 green. So 60 shows white and 120 green. The text is floored, so 24.9 shows "24".
        m_HealthText.color = m_HealthImage.color = health <= 25 ? Color.red : health <= 50 ? Color.yellow : health <= 100 ? Color.white : Color.green;

        float armor = m_PlayerController.FightLogic.Armor;
        m_ArmorText.text = Mathf.Floor(armor).ToString();
        // Armor above 100 turns blue; otherwise it is white.
        m_ArmorText.color = m_ArmorImage.color = armor <= 100 ? Color.white : Color.blue;

        if(m_ActiveWeapon != null && m_ActiveAmmoPool != null)
        {
            m_WeaponHeat.fillAmount = Mathf.Lerp(m_WeaponHeat.fillAmount, m_ActiveWeapon.HeatValue, 5f*Time.deltaTime);

            m_AmmoImage.sprite = m_ActiveAmmoPool.Sprite;
            // A magazine size of 0 shows only the pool count. Otherwise pool and loaded rounds are
            // summed, for example 40 + 8 shows 48.
            if(m_ActiveWeapon.Data.MagazineSize == 0)
            {
                m_AmmoText.text = m_ActiveAmmoPool.CurrentAmount.ToString();
            }
            else
            {
                m_AmmoText.text = (m_ActiveAmmoPool.CurrentAmount + m_ActiveWeapon.BulletsInMagazine).ToString();
            }
        }
        else
        {
            m_WeaponHeat.fillAmount = 0f;
        }

        // Rebuilt every frame from the inventory dictionary's keys, one localized name per line,
        // looked up by the item type's asset name. Each type appears once because dictionary keys
        // are unique.
        m_ItemsText.text = "";
        foreach(ItemType type in m_PlayerController.ItemInventory.ItemDict.Keys)
        {
            m_ItemsText.text += QUARILOR.TextManager.TextManagerGS.Get(type.name) + "\n";
        }
    }

}
