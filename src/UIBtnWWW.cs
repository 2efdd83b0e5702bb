/*
 * Opens the string in URL with Application.OpenURL on each tap, without calling the base input
 * handling; Copy carries URL over only from another UIBtnWWW.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton
{
    public string URL;

    public override void OnInput(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Application.OpenURL(URL);
        }
    }

    public override void Copy(SpriteRoot s)
    {
        if (!(s is UIBtnWWW))
        {
            return;
        }
        base.Copy(s);

        UIBtnWWW source = (UIBtnWWW)s;
        URL = source.URL;
    }
}
