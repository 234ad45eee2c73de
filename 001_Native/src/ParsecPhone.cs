/*
 * Builds and shows the text for the in-game phone's app icons and switches which app panel is
 * shown. pushParsecIcon records the pressed icon in FlagManager.parsecNow. For icon 2 it assembles
 * a message from numbered text assets chosen by CacheData.Entity story state and flags, and for
 * icons 4, 5 and 6 it uses fixed text; in each of these cases the text goes to
 * FlagManager.ToppatsuEventInit. Some branches also write save data, so a press can consume
 * one-shot flags or toggle the song playback state. pushParsecIconClose resets parsecNow to 0 and
 * reverses the panel calls made on open.
 */
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS0414 // Field is assigned but its value is never used
#pragma warning disable 162
public class ParsecPhone : MonoBehaviour {
    public GameObject parsecMapPointer;

    /// <summary>
    /// Element 0 is the panel treated as home on every open and close, and element no is the panel
    /// for the pressed icon, so every icon number passed in must index this array.
    /// </summary>
    public GameObject[] parsecApri = new GameObject[7];
    /// <summary>
    /// Story-dependent page chosen by the long branch chain in pushParsecIcon; being a field, it
    /// keeps the text from the previous call when no branch assigns it (progress 63).
    /// </summary>
    string parsecTxt = string.Empty;
    /// <summary>
    /// Page 0, always placed first in the combined icon-2 message.
    /// </summary>
    string callTxt = string.Empty;
    /// <summary>
    /// Page 1, included in the message only while goldPool is above zero.
    /// </summary>
    string goldTxt = string.Empty;
    /// <summary>
    /// Final text handed to ToppatsuEventInit for icon 2.
    /// </summary>
    string putTxt = string.Empty;
    /// <summary>
    /// One-shot notice page placed right after callTxt in the icon-2 message.
    /// </summary>
    string apriTxt = string.Empty;
    void Start () {
	}

    /// <summary>
    /// Opens the app for icon no: sets parsecNow, builds or picks the text for icons 2, 4, 5 and 6,
    /// then plays se1 and makes the zoom calls for parsecApri[0] and parsecApri[no]. Other icon
    /// numbers get no text event but still get the sound and panel calls.
    /// </summary>
    public void pushParsecIcon( int no)
    {
        SingletonMonoBehaviour<FlagManager>.Instance.parsecNow = no;
        if (no == 2)
        {
            // callTxt and goldTxt are loaded on every icon-2 press, before the branch chain, even
            // when a fixed page later replaces the whole message.
            callTxt = getParsecText();
            goldTxt = getParsecText(page: 1);

            // Branches are tested top to bottom and the first match wins, so a save with both flag
            // 343 and flag 339 set gets page 2, not 70. Progress 63 matches first and assigns
            // nothing.
            if (CacheData.Entity.shinkoudo==63)
            {
            }
            else if (CacheData.Entity.gameFlag[343])
            {
                parsecTxt = getParsecText(page: 2);
            }
            else if (CacheData.Entity.gameFlag[339])
            {
                parsecTxt = getParsecText(page: 70);
            }


            else if (CacheData.Entity.nowMapNo == 29)
            {
                parsecTxt = getParsecText(page: 3);
            }
            else if (CacheData.Entity.gameFlag[325])
            {
                parsecTxt = getParsecText(page: 4);
            }
            else if (CacheData.Entity.gameFlag[324])
            {
                parsecTxt = getParsecText(page: 5);
            }

            else if (CacheData.Entity.gameFlag[320]&& CacheData.Entity.gameFlag[236])
            {
                // Flag 320 splits on flag 236: set gives page 6, clear falls to the next test and
                // gives page 7.
                parsecTxt = getParsecText(page: 6);
            }
            else if (CacheData.Entity.gameFlag[320] && !CacheData.Entity.gameFlag[236])
            {
                parsecTxt = getParsecText(page: 7);
            }
            else if (CacheData.Entity.gameFlag[317])
            {
                parsecTxt = getParsecText(page: 8);
            }
            else if (CacheData.Entity.gameFlag[310])
            {
                parsecTxt = getParsecText(page: 9);
            }
            else if (CacheData.Entity.gameFlag[306])
            {
                parsecTxt = getParsecText(page: 10);
            }
            else if (CacheData.Entity.nowMapNo == 27 && !CacheData.Entity.gameFlag[311] && CacheData.Entity.gameFlag[299])
            {
                // Page 11 needs map 27, flag 299 and not flag 311; otherwise flag 299 reaches page
                // 13 unless flag 298 without 305 takes page 12 first.
                parsecTxt = getParsecText(page: 11);
            }
            else if (CacheData.Entity.gameFlag[298] && !CacheData.Entity.gameFlag[305])
            {
                parsecTxt = getParsecText(page: 12);
            }
            else if (CacheData.Entity.gameFlag[299])
            {
                parsecTxt = getParsecText(page: 13);
            }
            else if (CacheData.Entity.nowMapNo == 32 || CacheData.Entity.nowMapNo == 41)
            {
                parsecTxt = getParsecText(page: 14);
            }
            else if (CacheData.Entity.nowMapNo == 40)
            {
                parsecTxt = getParsecText(page: 15);
            }
            else if (CacheData.Entity.gameFlag[275]&&(CacheData.Entity.nowMapNo == 25 || CacheData.Entity.nowMapNo == 39))
            {
                // Maps 25 and 39 share four pages picked by flags 275, 274 and 293 in that order,
                // with page 19 when none of them is set.
                parsecTxt = getParsecText(page: 16);
            }
            else if (CacheData.Entity.gameFlag[274] && (CacheData.Entity.nowMapNo == 25 || CacheData.Entity.nowMapNo == 39))
            {
                parsecTxt = getParsecText(page: 17);
            }
            else if (CacheData.Entity.gameFlag[293] && (CacheData.Entity.nowMapNo == 25 || CacheData.Entity.nowMapNo == 39))
            {
                parsecTxt = getParsecText(page: 18);
            }
            else if (CacheData.Entity.nowMapNo == 25 || CacheData.Entity.nowMapNo == 39)
            {
                parsecTxt = getParsecText(page: 19);
            }
            else if (CacheData.Entity.nowMapNo == 37)
            {
                parsecTxt = getParsecText(page: 20);
            }
            else if (CacheData.Entity.nowMapNo == 26 || CacheData.Entity.nowMapNo == 38)
            {
                parsecTxt = getParsecText(page: 21);
            }
            else if (CacheData.Entity.gameFlag[236]&&!CacheData.Entity.magic[18])
            {
                // Page 22 needs flag 236 with magic[18] still false; once that entry is true the
                // chain goes on to the map tests below.
                parsecTxt =getParsecText(page: 22);
            }
            else if (CacheData.Entity.nowMapNo == 28)
            {
                parsecTxt =getParsecText(page: 23);
            }
            else if (CacheData.Entity.nowMapNo == 31)
            {
                parsecTxt = getParsecText(page: 24);
            }
            else if (CacheData.Entity.gameFlag[295])
            {
                parsecTxt = getParsecText(page: 25);
            }
            else if (CacheData.Entity.gameFlag[214])
            {
                parsecTxt = getParsecText(page: 26);
            }
            else if (CacheData.Entity.gameFlag[211])
            {
                parsecTxt = getParsecText(page: 27);
            }
            else if (CacheData.Entity.gameFlag[197])
            {
                parsecTxt = getParsecText(page: 28);
            }

            else if (CacheData.Entity.nowMapNo == 35)
            {
                parsecTxt = getParsecText(page: 29);
            }
            else if (CacheData.Entity.nowMapNo == 34)
            {
                parsecTxt = getParsecText(page: 30);
            }
            else if (CacheData.Entity.nowMapNo == 30 || CacheData.Entity.nowMapNo == 33)
            {
                parsecTxt = getParsecText(page: 31);
            }
            else if (CacheData.Entity.gameFlag[185])
            {
                parsecTxt = getParsecText(page: 32);
            }
            else if (CacheData.Entity.gameFlag[175])
            {
                parsecTxt = getParsecText(page: 33);
            }
            else if (CacheData.Entity.gameFlag[174])
            {
                parsecTxt = getParsecText(page: 34);
            }
            else if (CacheData.Entity.gameFlag[173])
            {
                parsecTxt = getParsecText(page: 35);
            }
            else if (CacheData.Entity.gameFlag[172])
            {
                parsecTxt = getParsecText(page: 36);
            }
            else if (CacheData.Entity.gameFlag[171])
            {
                parsecTxt = getParsecText(page: 37);
            }
            else if (CacheData.Entity.gameFlag[170])
            {
                parsecTxt = getParsecText(page: 38);
            }
            else if (CacheData.Entity.gameFlag[169])
            {
                parsecTxt = getParsecText(page: 39);
            }

            else if (CacheData.Entity.gameFlag[167])
            {
                // Flag 167 is tested before flag 168, so with both set page 40 wins.
                parsecTxt = getParsecText(page: 40);
            }

            else if (CacheData.Entity.gameFlag[168])
            {
                parsecTxt = getParsecText(page: 41);
            }
            else if (CacheData.Entity.gameFlag[164])
            {
                parsecTxt = getParsecText(page: 42);
            }

            else if (CacheData.Entity.gameFlag[159])
            {
                parsecTxt = getParsecText(page: 43);
            }
            else if (CacheData.Entity.gameFlag[158])
            {
                parsecTxt = getParsecText(page: 44);
            }
            else if (CacheData.Entity.gameFlag[157])
            {
                parsecTxt = getParsecText(page: 45);
            }
            else if (CacheData.Entity.gameFlag[90])
            {
                parsecTxt = getParsecText(page: 46);
            }
            else if (CacheData.Entity.gameFlag[108])
            {
                parsecTxt = getParsecText(page: 47);
            }
            else if (CacheData.Entity.gameFlag[107])
            {
                parsecTxt = getParsecText(page: 48);
            }
            else if (CacheData.Entity.gameFlag[96] && CacheData.Entity.nowMapNo == 16)
            {
                // Flag 96 on map 16 gives page 49, anywhere else page 50.
                parsecTxt = getParsecText(page: 49);
            }
            else if (CacheData.Entity.gameFlag[96])
            {
                parsecTxt = getParsecText(page: 50);
            }
            else if (CacheData.Entity.gameFlag[91])
            {
                parsecTxt = getParsecText(page: 51);
            }
            else if (CacheData.Entity.gameFlag[85])
            {
                parsecTxt =getParsecText(page: 52);
            }
            else if (CacheData.Entity.nowMapNo == 11)
            {
                parsecTxt = getParsecText(page: 53);
            }
            else if (CacheData.Entity.nowMapNo == 10)
            {
                parsecTxt = getParsecText(page: 54);
            }
            else if (CacheData.Entity.nowMapNo == 9 && CacheData.Entity.shinkoudo == 12)
            {
                // From here the choice goes by shinkoudo; map 9 with progress 12 gets page 55,
                // while progress 12 on any other map falls through to the default page 62.
                parsecTxt = getParsecText(page: 55);
            }
            else if (CacheData.Entity.shinkoudo == 11)
            {
                parsecTxt = getParsecText(page: 56);
            }
            else if (CacheData.Entity.shinkoudo == 9)
            {
                parsecTxt = getParsecText(page: 57);
            }
            else if (CacheData.Entity.shinkoudo == 8)
            {
                parsecTxt = getParsecText(page: 58);
            }
            else if (CacheData.Entity.shinkoudo == 7)
            {
                parsecTxt = getParsecText(page: 59);
            }
            else if (CacheData.Entity.shinkoudo == 6)
            {
                parsecTxt = getParsecText(page: 60);
            }
            else if (CacheData.Entity.gameFlag[68]&&CacheData.Entity.shinkoudo == 4)
            {
                // Page 69 is checked before page 61, which covers progress 4 without flag 68.
                parsecTxt = getParsecText(page: 69);
            }
            else if (CacheData.Entity.shinkoudo == 4)
            {
                parsecTxt = getParsecText(page: 61);
            }
            else
            {
                // Fallback page when no flag or map test above matches.
                parsecTxt = getParsecText(page: 62);
            }
            // Reset on each press so a notice from an earlier press is not repeated.
            apriTxt = string.Empty;
            // Only the first matching notice is taken per press; the others stay pending because
            // their flags remain set.
            if (!CacheData.Entity.gameFlag[162] && CacheData.Entity.gameFlag[160])
            {
                // Flag 162 is set once page 63 is loaded, so the test fails on later presses and
                // this notice appears once.
                apriTxt = getParsecText(page: 63);
                CacheData.Entity.gameFlag[162] = true;
            }
            else if (CacheData.Entity.gameFlag[92])
            {
                // Flag 92 is cleared in the same step, so page 64 shows only on the first press
                // after it is set.
                apriTxt = getParsecText(page: 64);
                CacheData.Entity.gameFlag[92] = false;
            }
            else if(CacheData.Entity.gameFlag[89])
            {
                // Besides clearing flag 89, this sets apuriFlag[2] and turns on checkSwitch of the
                // ParsecButton on the object named ButtonZukan; GameObject.Find returns null when
                // no active object has that name, so that object must exist and be active here.
                apriTxt = getParsecText(page: 65);
                CacheData.Entity.apuriFlag[2] = true;
                CacheData.Entity.gameFlag[89] = false;
                GameObject.Find("ButtonZukan").GetComponent<ParsecButton>().checkSwitch = true;
            }
            else if (CacheData.Entity.gameFlag[215])
            {
                // Same pattern for flag 215, which also sets flag 216 and apuriFlag[3] and marks
                // the ButtonHonyaku button.
                apriTxt = getParsecText(page: 66);
                CacheData.Entity.apuriFlag[3] = true;
                CacheData.Entity.gameFlag[215] = false;
                CacheData.Entity.gameFlag[216] = true;
                GameObject.Find("ButtonHonyaku").GetComponent<ParsecButton>().checkSwitch = true;
            }

            // These tests run after the notice block, so a notice flag is consumed even when fixed
            // page 67 or 68 replaces the combined message. Flag 19 or maps 36, 47 and 49 give page
            // 67, as does map 23.
            if(CacheData.Entity.gameFlag[19]||CacheData.Entity.nowMapNo == 36 || CacheData.Entity.nowMapNo == 47 || CacheData.Entity.nowMapNo == 49)
            {
                putTxt = getParsecText(page: 67);
            }
            else if (CacheData.Entity.nowMapNo == 23)
            {
                putTxt = getParsecText(page: 67);
            }
            else if (CacheData.Entity.nowMapNo == 20)
            {
                putTxt = getParsecText(page: 68);

            }
            else if (CacheData.Entity.goldPool>0)
            {
                // Combined order is call, notice, gold, story page, then the closing line; with
                // goldPool 0 the gold part is dropped.
                putTxt = callTxt + apriTxt + goldTxt + parsecTxt + "じゃあ、またな。終";
            }
            else
            {
                putTxt = callTxt + apriTxt + parsecTxt + "じゃあ、またな。終";
            }
            SingletonMonoBehaviour<FlagManager>.Instance.ToppatsuEventInit(toppatsuTxt: putTxt);
        }
        else if(no == 4 || no == 6)
        {
            // Icons 4 and 6 share one fixed message and change no state.
            SingletonMonoBehaviour<FlagManager>.Instance.ToppatsuEventInit(toppatsuTxt: "このアプリは もっているだけで\nこうかを ハッキします。終");
        }
        else if(no == 5)
        {
            if (CacheData.Entity.nowMapNo == 14)
            {
                // Map 14 blocks the song icon before any playback state is touched.
                SingletonMonoBehaviour<FlagManager>.Instance.ToppatsuEventInit(toppatsuTxt: "このアプリは このばしょ では\nしよう できません。終");
            }
            else if (CacheData.Entity.nowBgm == 37)
            {
                // Background track 37 counts as the song already playing, so this press stops it:
                // flag 237 is cleared and the message carries gameVars[9] as two digits, so 5
                // becomes 05.
                CacheData.Entity.gameFlag[237] = false;
                SingletonMonoBehaviour<FlagManager>.Instance.ToppatsuEventInit(toppatsuTxt: "[みくりちゃんのうた]の さいせいを\n[しゅうりょう] します。曲" + CacheData.Entity.gameVars[9].ToString("00") + "終");
            }
            else
            {
                // Otherwise the press starts the song: flag 237 is set and the message names track
                // 37.
                CacheData.Entity.gameFlag[237] = true;
                // The track playing now is the one the song's end goes back to.
                CacheData.Entity.gameVars[9] = CacheData.Entity.nowBgm;
                SingletonMonoBehaviour<FlagManager>.Instance.ToppatsuEventInit(toppatsuTxt: "[みくりちゃんのうた]の さいせいを\n[かいし] します。曲37終");
            }
        }
        // Runs for every icon number, including those with no text event above.
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se1");
        SingletonMonoBehaviour<FlagManager>.Instance.ObjectZoomer(parsecApri[0], 0, 0, 0.2f);
        // pushParsecIconClose makes these two calls with the 0 and 1 values swapped, so a panel is
        // opened and closed with the same no.
        SingletonMonoBehaviour<FlagManager>.Instance.ObjectZoomer(parsecApri[no], 1, 1, 0.2f);

    }
    /// <summary>
    /// Closes the panel for icon no: plays se2, clears parsecNow to 0 and reverses the two
    /// ObjectZoomer calls of pushParsecIcon.
    /// </summary>
    public void pushParsecIconClose(int no)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se2");
        SingletonMonoBehaviour<FlagManager>.Instance.parsecNow = 0;
        SingletonMonoBehaviour<FlagManager>.Instance.ObjectZoomer(parsecApri[no], 0, 0, 0.2f);
        SingletonMonoBehaviour<FlagManager>.Instance.ObjectZoomer(parsecApri[0], 1, 1, 0.2f);
    }
    /// <summary>
    /// Loads the TextAsset at parsecText/parsec plus the page number from Resources, so page 12
    /// loads parsecText/parsec12. Resources.Load returns null when no such asset exists and reading
    /// text then throws, so every page used above needs its asset.
    /// </summary>
    string getParsecText(int page = 0)
    {
        TextAsset t = Resources.Load("parsecText/parsec" + page, typeof(TextAsset)) as TextAsset;
        return t.text;
    }
}
