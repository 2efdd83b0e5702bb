/*
 * Window shown after a failed level: yes reloads the in-game screen, no goes to the world map, and
 * showing the window pauses the game.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameFailedScreen : Window {
    public UIButton m_yesButton = null;
    public UIButton m_noButton = null;

    public override void Awake()
    {
        base.Awake();

        m_yesButton.SetInputDelegate(ButtonInputDelegate);
        m_noButton.SetInputDelegate(ButtonInputDelegate);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();

        m_yesButton = null;
        m_noButton = null;
    }

    private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
    {
        if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (pointerInfo.targetObj == m_yesButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();
                
                CloseWindow();
				
				ScreenManager.Instance.CurrentScreenType = ScreenManager.ScreenType.None;
                ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.InGame);
            }
            else if (pointerInfo.targetObj == m_noButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();
                
                CloseWindow();
                ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.WorldMap);
            }
        }
    }

    public override void ShowWindow(bool modal)
    {
        base.ShowWindow(modal);

        // The window starts 1500 units below and eases up over 0.5 s; ignoretimescale makes the
        // tween run on real time, independent of Time.timeScale.
        transform.localPosition = new Vector3(0.0f, -1500.0f, -900.0f);
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", 0.0f,
            "y", 0.0f,
            "z", -900.0f,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeOutExpo,
            "islocal", true,
            "ignoretimescale", true
        ));
        
        Game.PauseGame();
    }
    
    public override void CloseWindow()
    {
        base.CloseWindow();

        DefaultCloseWindowTransition();
    }
}
