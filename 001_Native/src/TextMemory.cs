using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no logic of its own; it contains only empty Start and Update methods.
/// </summary>
public class TextMemory : MonoBehaviour
{
  // Use this for initialization
  void Start ()
  {
  }

  // Update is called once per frame
  void Update ()
  {
  }
}
