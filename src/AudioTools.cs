/*
 * Plays a one-shot clip at a world position by spawning a temporary GameObject with an AudioSource
 * and destroying it once the clip's length has passed. The other overloads forward a Transform's
 * position, or the origin when none is given.
 */
using UnityEngine;

public class AudioTools : MonoBehaviour
{
    public static void PlayAudioClip(AudioClip audioClip)
    {
        PlayAudioClip(audioClip, null);
    }

    public static void PlayAudioClip(AudioClip audioClip, Transform parent)
    {
        PlayAudioClip(audioClip, parent != null ? parent.position : Vector3.zero);
    }

    public static void PlayAudioClip(AudioClip audioClip, Vector3 position)
    {
        // A null clip plays nothing and creates no object.
        if (audioClip == null)
        {
            return;
        }

        ///create a new game object
        GameObject newGameObject = new GameObject(audioClip.name);

        //add an audio source component
        AudioSource audioSource = newGameObject.AddComponent<AudioSource>();

        //set its position and rotation.
        newGameObject.transform.SetPositionAndRotation(position, Quaternion.identity);

        audioSource.playOnAwake = false;

        audioSource.clip = audioClip;

        audioSource.Play();

        Destroy(newGameObject, audioClip.length);
    }
}
