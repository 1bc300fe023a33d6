/*
 * Drives one AudioSource, taking its mute state from PlayerSave at Start and then following volume
 * and mute events. The handlers are registered through Evt.Ins.AutoRegister tied to this
 * GameObject. Play leaves a looping clip that is already playing alone. SetOnEnd runs a callback
 * after the clip's length, keeping one pending wait at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundFx : MonoBehaviour
{
    public AudioSource audioSource;
    [HideInInspector]
    public bool isMuted;

    Coroutine routinWaitForEndClip;
    private void Start()
    {
        IsMuteSound(PlayerSave.Ins.GetIsMuteSound());
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnChangeSoundVolume.ToString(), OnChangeSoundVolume, gameObject);
        Evt.Ins.AutoRegister(CydaFen.GameEvent.IsMuteSound.ToString(), IsMuteSound, gameObject);
    }

    void IsMuteSound(object obj)
    {
        // The event payload must be a boxed bool, or the cast throws.
        isMuted = (bool)obj;
        audioSource.mute = isMuted;
    }

    void OnChangeSoundVolume(object obj)
    {
        // The payload must be a boxed float such as 0.5f; a boxed int or double throws.
        float volumeRate = (float)obj;
        audioSource.volume = volumeRate;
        IsMuteSound(isMuted);
    }

    public void Play()
    {

        // Non-looping sources restart from the beginning on each Play.
        if (audioSource.loop && audioSource.isPlaying)
        {
            return;
        }
        audioSource.Play();

    }

    public void Stop()
    {
        audioSource.Stop();
        if (routinWaitForEndClip != null)
        {
            StopCoroutine(routinWaitForEndClip);
        }
    }

    public void SetOnEnd(System.Action onEnd)
    {
        if (routinWaitForEndClip != null)
        {
            StopCoroutine(routinWaitForEndClip);
        }
        // Waits the clip's full length measured from this call, not from the playback position,
        // and Stop cancels it so onEnd never runs.
        routinWaitForEndClip = StartCoroutine(WaitForEndClip(audioSource.clip.length, onEnd));
    }

    IEnumerator WaitForEndClip(float duration, System.Action onEnd)
    {
        yield return new WaitForSeconds(duration);
        onEnd();
    }

}
