using UnityEngine;

/// <summary>
/// Base of the item effects. The handler is copied onto the player when its item is picked up
/// (see ItemType.Handler); it activates at once when its data says AutoActivate, calls OnActive
/// every frame for the data's Lifetime in seconds, then deactivates and removes itself.
/// </summary>
public abstract class ItemHandler : MonoBehaviour
{
    /// <summary>
    /// The item's data: the same asset as the subclass's own data field.
    /// </summary>
    [SerializeField]
    private ItemData m_ItemData = null;

    private bool m_IsActive;
    private float m_TimeLeft;
    private AudioSource m_ActiveAudioSource;

    private void Start()
    {
        if (m_ItemData.AutoActivate)
        {
            Activate();
        }
    }

    private void Update()
    {
        if (!m_IsActive)
        {
            return;
        }

        OnActive();

        m_TimeLeft -= Time.deltaTime;
        if (m_TimeLeft <= 0f)
        {
            Deactivate();
        }
    }

    /// <summary>
    /// Starts the item's lifetime; an active item is left as it is. Items that don't
    /// AutoActivate wait for this call.
    /// </summary>
    public void Activate()
    {
        if (m_IsActive)
        {
            return;
        }

        m_IsActive = true;
        m_TimeLeft = m_ItemData.Lifetime;

        AudioTools.PlayAudioClip(m_ItemData.ClipOnActivate, transform);
        if (m_ItemData.ClipOnActive != null)
        {
            m_ActiveAudioSource = gameObject.AddComponent<AudioSource>();
            m_ActiveAudioSource.clip = m_ItemData.ClipOnActive;
            m_ActiveAudioSource.loop = true;
            m_ActiveAudioSource.Play();
        }

        OnActivate();
    }

    private void Deactivate()
    {
        m_IsActive = false;

        if (m_ActiveAudioSource != null)
        {
            m_ActiveAudioSource.Stop();
        }
        AudioTools.PlayAudioClip(m_ItemData.ClipOnDeactivate, transform);

        OnDeactivate();

        Destroy(gameObject);
    }

    protected virtual void OnActivate()
    {
    }

    /// <summary>
    /// Called every frame while the item is active.
    /// </summary>
    protected virtual void OnActive()
    {
    }

    protected virtual void OnDeactivate()
    {
    }
}
