/*
 * Pressing Q lays Num out one character per cell of the PrintFont list, hides every cell's text,
 * then reveals the cells one after another every JianGe seconds, playing each cell's t0
 * transition.
 */
using FairyGUI;
using UnityEngine;

public class FontPrint : MonoBehaviour
{
    public long Num;

    public float JianGe;

    GComponent FontRoot;

    GList list;

    private int labIndex = 0;
    // Use this for initialization
    void Start()
    {
        FontRoot = GetComponent<UIPanel>().ui;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            SetLang();
        }
    }

    private void SetLang()
    {
        // Resets the cursor that LangAni advances; the scheduled calls rely on it starting at cell
        // 0.
        labIndex = 0;

        list = FontRoot.GetChild("PrintFont").asList;
        
        list.visible = true;

        list.numItems = (Num.ToString()).Length;

        char[] str = Num.ToString().ToCharArray();//转换为字符数组
        for (int i = 0; i < list.numItems; i++)
        {
            GComponent cell = list.GetChildAt(i).asCom;
            GTextField textF = cell.GetChild("TxtNum").asTextField;
            textF.visible = false;

            textF.text = str[i].ToString();
            // Invoke is by method name and passes no argument, so each call shows whichever cell
            // labIndex points at; as the delays rise with i, that is cell i, and with JianGe 0 all
            // calls fall due at once.
            Invoke("LangAni", i * JianGe);
        }
    }
    /// <summary>
    /// 飘字动画
    /// </summary>
    private void LangAni()
    {
        GComponent cell = list.GetChildAt(labIndex).asCom;

        GTextField textF = cell.GetChild("TxtNum").asTextField;

        textF.visible = true;

        Transition t = cell.GetTransition("t0");

        t.Play();

        labIndex++;

    }
}
