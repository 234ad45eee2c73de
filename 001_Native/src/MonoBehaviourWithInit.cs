using UnityEngine;

/// <summary>
/// A MonoBehaviour whose set-up, in Init, runs only once: on the first call of InitIfNeeded.
/// </summary>
public class MonoBehaviourWithInit : MonoBehaviour
{
  bool initialized;

  public void InitIfNeeded()
  {
    if (!initialized)
    {
      initialized = true;
      Init();
    }
  }

  protected virtual void Init()
  {
  }

  protected virtual void Awake()
  {
  }
}
