using UnityEngine;
using System.Collections.Generic;

namespace Nostalgia.Example {
  /// <summary>
  /// The root of a stage prefab: its map, its look and music, and the doors that lead into it.
  /// </summary>
  [AddComponentMenu("Nostalgia/Example/Stage")]
  public class Stage : MonoBehaviour {
    public Map mainMap;
    public Color backgroundColor;
    public Transform background;
    public float backgroundSpeed;
    public AudioClip bgm;
    // Index = Door.doorNo of the door that leads here.
    public List<Transform> doors = new List<Transform>();
  }
}
