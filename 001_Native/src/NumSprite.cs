using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws kakaku with digit sprites, one Image per digit from the ones digit up; numUpDate redraws.
/// </summary>
public class NumSprite : MonoBehaviour
{
    public int kakaku;                              //表示する数
    public Sprite[] suujiSprite = new Sprite[10];   //0〜9の数字の画像
    public Image[] keta;                            //桁の画像。一の位から

    public void numUpDate()
    {
        string s = kakaku.ToString();
        for (int i = 0; i < keta.Length; i++)
        {
            // Places beyond the number's length are hidden, so no leading zeros show.
            keta[i].enabled = i < s.Length;
            if (i < s.Length) keta[i].sprite = suujiSprite[s[s.Length - 1 - i] - '0'];
        }
    }
}
