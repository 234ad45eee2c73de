using UnityEngine;

namespace Nostalgia.Example {
  public static class AudioUtility {
    /// <summary>
    /// Plays a 2D one-shot clip; the temporary object is destroyed after the clip's length scaled
    /// by timeScale, taken as at least 0.01 so that a sound played while paused is not cut off.
    /// </summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
      if (clip == null) {
        Debug.LogError("Clip cannot be null.");
        return;
      }
      var gameObject = new GameObject("One shot audio");
      gameObject.transform.position = position;
      var audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
      audioSource.clip = clip;
      audioSource.volume = volume;
      audioSource.outputAudioMixerGroup = null;
      // A spatialBlend of 0 makes the sound fully 2D, so volume does not depend on distance to the
      // listener.
      audioSource.spatialBlend = 0.0f;
      audioSource.Play();
      Object.Destroy(gameObject, clip.length * Mathf.Max(Time.timeScale, 0.01f));
    }
  }
}
