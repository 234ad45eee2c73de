using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no logic of its own; SoubiButton moves this object's position.
/// </summary>
public class SoubiCursol : MonoBehaviour {

  // Use this for initialization
  void Start () {
	
	}
	
  // Update is called once per frame
  void Update () {
  }

}
