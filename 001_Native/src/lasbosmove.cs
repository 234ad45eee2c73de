/*
 * Moves the object each frame along a figure-eight in local space. The path is x =
 * cos(t·speed)·radius and y = sin(2·t·speed)·radius/3 + m_hosei, with z held at 0.
 */
using UnityEngine;

public class lasbosmove : MonoBehaviour {
    public float m_moveSpeed = 2.0f;
    public float m_radius = 4.0f;
    public float m_hosei = -150.0f;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        MoveToFigureOfEight();
    }
    private void MoveToFigureOfEight()
    {
        float x = Time.time;

        float posx = Mathf.Cos(x * m_moveSpeed) * m_radius;
        // The doubled frequency gives two vertical swings per horizontal one, so with the defaults
        // y moves ±1.33 around −150.
        float posy = Mathf.Sin(x * m_moveSpeed * 2) * m_radius/3;

        float posz = 0;

        posy = posy + m_hosei;
        transform.localPosition = new Vector3(posx, posy, posz);

    }
}
