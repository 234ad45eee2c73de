/*
 * Instance finds the scene's object of type T on first use, calls its InitIfNeeded and caches it.
 * Awake logs an error when the waking object differs from the cached one.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviourWithInit
  where T : MonoBehaviourWithInit
{
  static T _instance;

  public static T Instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = (T)FindObjectOfType(typeof(T));
        if (_instance == null)
        {
          Debug.LogError(typeof(T) + " is nothing");
        }
        else
        {
          _instance.InitIfNeeded();
        }
      }
      return _instance;
    }
  }

  protected sealed override void Awake()
  {
    if (this != Instance)
    {
      //アクティブなインスタンスが複数ある場合にエラー
      Debug.LogError(typeof(T) + " is duplicated");
    }
  }
}
